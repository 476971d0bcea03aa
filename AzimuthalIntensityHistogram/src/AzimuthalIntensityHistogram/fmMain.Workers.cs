using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RemoteTrance;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Forms.DataVisualization.Charting;

using clsImgAggrPrj;
using NorleTor;

namespace AzimuthalIntensityHistogram {
    public partial class fmMain:Form {
        #region Methods
        private bool SaveFile(string sFile) {
            string ErrMsg = "";
            string ErrTrace = "";
            bool flag = true;
            // An empty path skips the save and returns true.
            if ((sFile.Length > 0)) {
                if ((!clsCommonUtil.chkSaveFile(clsCommonUtil.getFileName(sFile), ref ErrMsg))) {
                    clsCommonUtil.showMsg(ErrMsg);
                    return false;
                }
                // _sMaskFile must be set before the progress dialog starts, because
                // bwSaveMask_DoWork reads the path from this field and funcSaveMaskData writes
                // nothing when it is empty.
                _sMaskFile = sFile;
                // Controls stay locked for the whole modal save and are unlocked afterwards on
                // every dialog result.
                LockControl(false);
                NorleTor.fmProgress fmProg;
                fmProg = new NorleTor.fmProgress("Save mask file", ((DoWorkEventHandler)(this.bwSaveMask_DoWork)));
                DialogResult ret = fmProg.ShowDialog(this);
                switch (ret) {
                    case DialogResult.Cancel:
                        if ((fmProg.ErrMsg.Length > 0)) {
                            ErrTrace = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                        }
                        this.SetStatusInterrupt();
                        break;

                    case DialogResult.Abort:
                        if ((fmProg.ErrMsg.Length > 0)) {
                            ErrTrace = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                        }
                        this.SetStatusInterrupt();
                        break;

                    case DialogResult.OK:
                        this.SetStatusDone();
                        _bChangeMask = true;
                        flag = true;
                        break;
                }
                // The view is refreshed with the saved mask only on OK, and only if the user
                // agrees. txtMask changes only in that case.
                if (ret.Equals(DialogResult.OK)) {
                    _sMaskFile = sFile;
                    if (clsCommonUtil.showMsg("Do you want to update to the latest information?", MessageBoxButtons.YesNo).Equals(DialogResult.Yes)) {
                        txtMask.Text = _sMaskFile;
                        AfterOutput();
                    }
                }
                LockControl(true);
            }
            // Error text from the progress dialog is shown and makes the result false. A Cancel or
            // Abort without error text still returns true.
            if ((ErrTrace.Length > 0)) {
                clsCommonUtil.showMsg(ErrTrace);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 作業用のイメージ（.tif）とデータ（.dat）を出力します。
        /// </summary>
        private bool OutputWorkingImage(clsDataIntensity cInt, object objImage, emImageDataType emImg) {
            string ErrMsg = "";
            bool outwork = false;

            try {
                if ((!clsCommonUtil.chkDirExists(_sWorkingPath))) {
                    if ((!clsCommonUtil.createDirectory(_sWorkingPath, ref ErrMsg))) {
                        clsCommonUtil.showMsg(ErrMsg);
                        return outwork;
                    }
                }

                _sWorkingFileHeader = SetWorkingFileHeader();
                string sWorkingFile;
                sWorkingFile = _sWorkingPath + _sWorkingFileHeader;

                // With no image object, the .tif is skipped but the .dat is still written.
                if (!(objImage == null)) {

                    clsPilatusTif cPilatus = null; bool flag = false;
                    // Only TIFF input yields a writer. Any other type sets an error and returns
                    // false before anything is written.
                    if (emImg.Equals(emImageDataType.TIFF)) {
                        cPilatus = new clsPilatusTif((clsPilatusTif)objImage);
                        flag = true;
                    }

                    ErrMsg = "";
                    bool isClass = false;                    

                    if (cPilatus == null) {
                        ErrMsg = "Error: OutputWorkingImage.\r\n";
                        ErrMsg += "-- ImageDataType error.\r\n";
                        isClass = true;
                    }

                    if (!flag) {
                        ErrMsg = "Error: OutputWorkingImage.\r\n";
                        ErrMsg += "-- Convert Tif error.\r\n";
                        isClass = true;
                    }
                    else {
                        cPilatus.SetOutputModel("AzimuthalIntensityHistogram");
                    }

                    if (isClass) return (false);
                    byte[] bData = cPilatus.SetImgByteData();  // TIFF出力できるデータにする
                    using (Stream TifStream = File.OpenWrite(sWorkingFile + ".tif"))
                    using (BinaryWriter bw = new BinaryWriter(TifStream)) {
                        bw.Write(bData);
                    }
                }

                string filename;
                filename = sWorkingFile + ".dat";
                StreamWriter SW = null;
                // The .dat holds "# File:", one "# - name" line per file, Width, Height, then one
                // tab-separated line per row. A 3×2 image gives two lines of three values.
                SW = new StreamWriter(filename, false, System.Text.Encoding.GetEncoding("shift_jis"));
                string temp;

                temp = string.Format("# File: {0}", clsCommonUtil.getFileNumStr(cInt.Files.Length));
                SW.WriteLine(temp);
                for (int i = 0; i < (cInt.Files.Length); i += 1) {
                    temp = string.Format("# - {0}", cInt.Files[i]);
                    SW.WriteLine(temp);
                }
                temp = string.Format("# Width: {0}", cInt.DataWidth);
                SW.WriteLine(temp);
                temp = string.Format("# Height: {0}", cInt.DataHeight);
                SW.WriteLine(temp);

                for (int y = 0; y < (cInt.DataHeight); y += 1) {
                    temp = "";
                    for (int x = 0; x < (cInt.DataWidth); x += 1) {
                        if (x > 0) {
                            temp += "\t";
                        }
                        temp += cInt.Data[y][x];
                    }
                    SW.WriteLine(temp);
                }

                SW.Close();
                SW.Dispose();
                SW = null;

                outwork = true;
            } catch (Exception ex) {
                outwork = false;
            }

            return outwork;
        }

        /// <summary>
        /// Draw threshold position
        /// </summary>
        private Bitmap DrawThresholdPosition(Bitmap bmp, Point[] arrThresholdCoord) {
            Stopwatch work;
            work = new Stopwatch();
            work.Start();

            // The input bitmap is left unchanged. Only the returned copy carries the marks.
            Bitmap bmpWork = new Bitmap(bmp);
            BitmapPlus p = new BitmapPlus(bmpWork);

            // Pixel writes happen only between BeginAccess and EndAccess.
            p.BeginAccess();
            for (int i1 = 0; (i1 < arrThresholdCoord.Length); i1 += 1) {
                p.SetPixel(arrThresholdCoord[i1].X, arrThresholdCoord[i1].Y, COLOR_THRESHOLD);
            }
            p.EndAccess();

            work.Stop();
            work = null;

            return bmpWork;
        }

        private bool funcStart(object sender, DoWorkEventArgs e) {
            bool flag = false;
            BackgroundWorker bw = (BackgroundWorker)sender;
            string strData = "", strCaption = "";
            string strMaskFile;
            try {
                // 情報入力
                string[] sFile = dgvImage_GetFile();
                strMaskFile = _sMaskFile;
                // The previous intensity data and picture are dropped before loading, so a failed
                // load leaves no earlier image in these fields.
                _cIntensity = new clsDataIntensity();
                _cShow = null;
                if (!(_cPictImage == null))
                    _cPictImage.Dispose();
                _cPictImage = null;

                // データ取得まで
                object objImage = null;
                emImageDataType emImageType = emImageDataType.UNKNOWN;
                // On a load failure the message and trace are shown and the run returns false.
                if ((!_cIntensity.LoadImageData(bw, e, sFile, strMaskFile, ref objImage, ref emImageType))) {
                    clsCommonUtil.showMsg(_cIntensity.ErrMsg + "\r\n\r\n" + _cIntensity.ErrTrace);
                    return ((flag));
                }

                // Workingイメージをとるチェック
                if (_bWorkingImage) {
                    // The working image is written only when more than one file was loaded.
                    if (_cIntensity.Files.Length > 1)
                        OutputWorkingImage(_cIntensity, objImage, emImageType);
                }

                int iWidth = _cIntensity.DataWidth;
                int iHeight = _cIntensity.DataHeight;
                _bThreshold = rdbThreshold.Checked;
                _dSignificant = (double)nudSignificant.Value;
                // Ring coordinates are rebuilt only when CheckCoordinateInfo rejects the current
                // parameters. funcGetCoordinate records the parameters it used in _stBefCoordInfo.
                if (!CheckCoordinateInfo(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iWidth, iHeight)) {
                    // 座標情報取得処理
                    string retErr = "";
                    if (!(funcGetCoordinate(sender, e, ref retErr))) {
                        flag = false;
                        return ((flag));
                    }
                }

                // The list is cleared so that histogram i always belongs to ring i.
                _arrHistogram.Clear();

                strCaption = "Get histogram...";
                // <max> is the ring count. The loop reports indexes 0..Length-1, and the report
                // after the loop brings the bar to full.
                strData = string.Format("<max>{0}\t<cap>{1}\t<percent>\t<vis>", _cCoordinate.Length, strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                for (int i1 = 0; (i1 < _cCoordinate.Length); i1 += 1) {
                    if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                        flag = false;
                        return ((flag));
                    }

                    // An empty histogram is still added for a ring with no pixels, which keeps the
                    // list index aligned with the ring index.
                    clsHistogram cHistogram = new clsHistogram();
                    Point[] pCoordinate = _cCoordinate.GetCoordinate(i1);
                    if ((pCoordinate.Length != 0)) {
                        double[] dData = _cIntensity.GetData(pCoordinate, i1);
                        cHistogram.SetData(dData);
                    }
                    _arrHistogram.Add(cHistogram);
                    bw.ReportProgress(i1, strData);
                    // Each ring adds a 10 ms pause, so 1000 rings add about 10 seconds to the run.
                    System.Threading.Thread.Sleep(10);
                }
                     
                bw.ReportProgress(_cCoordinate.Length, strData);
                System.Threading.Thread.Sleep(10);

                // Restores the mask path read at the start of this run.
                _sMaskFile = strMaskFile;
                if (!funcSet(bw, e)) {
                    flag = false;
                    return ((flag));
                }
                flag = true;

            } catch (Exception ex) {
                string sErr = "Err funcStart: " + ex.Message;
            }
            bw = null;
            return ((flag));
        }

        /// <summary>
        /// Rebuilds histograms and the image from the intensity data and ring coordinates of the
        /// last funcStart run, without reloading images. That run must have completed.
        /// </summary>
        private bool funcAfterOutput(object sender, DoWorkEventArgs e) {
            bool flag = false;
            BackgroundWorker bw = (BackgroundWorker)sender;
            string strData = "", strCaption = "";
            try {
                _arrHistogram.Clear();

                strCaption = "Get histogram...";
                strData = string.Format("<max>{0}\t<cap>{1}\t<percent>\t<vis>", _cCoordinate.Length, strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                for (int i1 = 0; (i1 < _cCoordinate.Length); i1 += 1) {
                    if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                        flag = false;
                        return ((flag));
                    }

                    clsHistogram cHistogram = new clsHistogram();
                    Point[] pCoordinate = _cCoordinate.GetCoordinate(i1);
                    if ((pCoordinate.Length != 0)) {
                        // Unlike funcStart, the ring index is not passed here; -1 is given
                        // instead.
                        double[] dData = _cIntensity.GetData(pCoordinate, -1);
                        cHistogram.SetData(dData);
                    }
                    _arrHistogram.Add(cHistogram);
                    bw.ReportProgress(i1, strData);
                    System.Threading.Thread.Sleep(10);
                }

                bw.ReportProgress(_cCoordinate.Length, strData);
                System.Threading.Thread.Sleep(10);

                if (!funcSet(bw, e)) {
                    flag = false;
                    return ((flag));
                }

            } catch (Exception ex) {
                string sErr = "Err funcStart: " + ex.Message;
            }
            bw = null;
            return ((flag));
        }

        private bool funcSet(object sender, DoWorkEventArgs e) {
            bool flag = false;
            BackgroundWorker bw = (BackgroundWorker)sender;
            string strData = "", strCaption = "";
            try {
                Stopwatch work;
                work = new Stopwatch();

                // Show processing progress.
                strCaption = "Get data...";
                strData = string.Format("<max>0\t<cap>{0}\t<vis>", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                _cShow = null;
                if (!(_cPictImage == null))
                    _cPictImage.Dispose();
                _cPictImage = null;

                // クリア
                _EffectiveCount = 0;
                // The per-run lists are replaced before the threshold or significance pass, so no
                // counts carry over from an earlier run.
                _EffectiveCountArr = new List<int>();
                _ThresholdCountArr = new List<int>();
                _ThresholdRealCountArr = new List<int>();
                _Percentile_60 = new List<long>();
                _Percentile_70 = new List<long>();
                _Percentile_80 = new List<long>();
                _IndexArr = new List<int>();

                // The radio button state read in funcStart decides the method: a fixed data
                // threshold, or a significance test at _dSignificant.
                if (_bThreshold) {
                    _arrThresholdCoord = new List<Point>(funcGetThresholdCoord(sender, e, _dDataThreshold));
                } else {
                    _arrThresholdCoord = new List<Point>(funcGetTestStatisticCoord(sender, e, _dSignificant));
                }

                // イメージ作成 
                Point center = new Point((int)_cCoordinate.Center.X, (int)_cCoordinate.Center.Y);
                Bitmap bmp = _cIntensity.MakeBitmap(center, _cIntensity.DataWidth, _cIntensity.DataHeight, _cIntensity.DataWidth, _cIntensity.DataHeight);
                if (_arrThresholdCoord.Count > 0) {
                    // Marks are drawn on a copy. bmp is replaced by a further copy so that bmpWork
                    // can be disposed at once.
                    Bitmap bmpWork = DrawThresholdPosition(bmp, _arrThresholdCoord.ToArray());
                    bmp = new Bitmap(bmpWork);
                    bmpWork.Dispose();
                }

                strData = string.Format("<max>0\t<cap>{0}done.\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);
                if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                    flag = false;
                    return ((flag));
                }

                // Show processing progress.
                strCaption = "Set image...";
                strData = string.Format("<max>0\t<cap>{0}\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                work.Start();
                SetImage(bmp);
                _cShow = new clsShowImg(0, 0);
                _cShow.SetBitmap(bmp);
                _cShow.SetImgInfo(_cIntensity.DataWidth, _cIntensity.DataHeight, PBX_MAIN_MIN_SCALE);
                work.Stop();
                work.Reset();

                strData = string.Format("<max>0\t<cap>{0}done.\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);
                if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                    flag = false;
                    return ((flag));
                }

                strCaption = "Load image...";
                strData = string.Format("<max>0\t<cap>{0}\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                work.Start();
                LoadImage();
                work.Stop();
                work.Reset();

                strData = string.Format("<max>0\t<cap>{0}done.\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                SetMainScaleMin();
                DrawScaleImage(PBX_MAIN_MIN_SCALE);
                // The threshold and significance are recorded only after a successful run. StartProcess,
                // SetProcess and AfterOutput roll them back to these values on Cancel or Abort.
                _dBefThreshold = _dDataThreshold;
                _dBefSignificant = _dSignificant;
                flag = true;
                work = null;
            } catch (Exception ex) {
                string sErr = "Err funcSet: " + ex.Message;
                flag = false;
            }
            bw = null;
            return (flag);
        }

        /// <summary>
        /// ヒストグラムデータを作るだけ（画像には反映しない）
        /// </summary>
        private bool funcGetHistogramData(BackgroundWorker bw, ref string retErr) {
            bool flag = true;
            retErr = "";
            // 距離毎のデータ取得
            try {
                string strCaption = "Get data...";
                Stopwatch swWork = new Stopwatch();
                swWork.Start();
                for (int i1 = 0; (i1 < _cCoordinate.Length); i1 += 1) {
                    clsHistogram cHistogram = new clsHistogram();
                    Point[] pCoordinate = _cCoordinate.GetCoordinate(i1);
                    if ((pCoordinate.Length != 0)) {
                        double[] dData = _cIntensity.GetData(pCoordinate, i1);
                        cHistogram.SetData(dData);
                    }
                    _arrHistogram.Add(cHistogram);
                    bw.ReportProgress((i1 + 1), strCaption);
                }
                swWork.Stop();
                swWork = null;
            } catch (Exception ex) {
                flag = false;
                retErr = ex.Message + "\r\n";
                retErr = retErr + ("StackTrace: " + (ex.StackTrace + "\r\n"));
            }
            return flag;
        }

        private bool funcSetThreshold(object sender, DoWorkEventArgs e) {
            bool flag = false;
            BackgroundWorker bw = (BackgroundWorker)sender;

            return flag;
        }

        /// <summary>
        /// This overload hands the worker and its event args to clsImageCoordinate. The
        /// parameterless one below builds without them. Both record _stBefCoordInfo only after
        /// construction succeeds.
        /// </summary>
        private bool funcGetCoordinate(object sender, DoWorkEventArgs e, ref string retErr) {
            bool flag = false;
            retErr = "";

            BackgroundWorker bw = (BackgroundWorker)sender;

            try {
                int iWidth = _cIntensity.DataWidth;
                int iHeight = _cIntensity.DataHeight;

                // 中心座標、カメラ距離、波長、画素サイズ、
                // データ画像のサイズ（画素数）、検出画素数
                _cCoordinate = new clsImageCoordinate(sender, e, _pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iWidth, iHeight);
                _stBefCoordInfo = new stCoordinateInfo(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iWidth, iHeight);
                flag = true;
            } catch (Exception ex) {
                retErr = "Err funcGetCoordinate: " + ex.Message;
                flag = false;
            }
            return flag;
        }

        private bool funcGetCoordinate() {
            bool flag = false;
            try {
                int iWidth = _cIntensity.DataWidth;
                int iHeight = _cIntensity.DataHeight;

                _cCoordinate = new clsImageCoordinate(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iWidth, iHeight);
                _stBefCoordInfo = new stCoordinateInfo(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iWidth, iHeight);
                flag = true;
            } catch (Exception ex) {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Show image.
        /// </summary>
        private bool funcLoadImage(object sender, DoWorkEventArgs e, Bitmap bmp, ref string retErr) {
            bool flag = false;
            BackgroundWorker bw = (BackgroundWorker)sender;
            retErr = "";

            Stopwatch work;
            work = new Stopwatch();

            string strData = "", strCaption = "";

            try {
                strCaption = "Set image...";
                // <max> is 1 here, so the two stages show as single steps.
                strData = string.Format("<max>1\t<cap>{0}\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                SetImage(bmp);
                _cShow = new clsShowImg(0, 0);
                _cShow.SetBitmap(bmp);
                _cShow.SetImgInfo(_cIntensity.DataWidth, _cIntensity.DataHeight, PBX_MAIN_MIN_SCALE);
                work.Stop();
                work.Reset();

                strData = string.Format("<max>1\t<cap>{0}done.\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);
            
                if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                    flag = false;
                    return ((flag));
                }

                strCaption = "Load image...";
                strData = string.Format("<max>1\t<cap>{0}\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);

                work.Start();
                LoadImage();
                work.Stop();
                work.Reset();
                SetMainScaleMin();
                DrawScaleImage(PBX_MAIN_MIN_SCALE);

                strData = string.Format("<max>1\t<cap>{0}done.\t", strCaption);
                bw.ReportProgress(0, strData);
                System.Threading.Thread.Sleep(10);
                
                flag = true;
            } catch (Exception ex) {
                retErr = "Err funcLoadImage: " + ex.Message;
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Save the mask data.
        /// </summary>
        private bool funcSaveMaskData(object sender, DoWorkEventArgs e) {
            bool flag = false;
            StreamWriter SW = null;
            BackgroundWorker bw = (BackgroundWorker)sender;
            List<String> arrFile = new List<string>();
            string strData = string.Format("<max>{0}\t<cap>{1}\t<percent>\t<vis>", _cIntensity.DataHeight, "Mask data saving...");
            bw.ReportProgress(0, strData);

            try {
                if (_sMaskFile.Length == 0) {
                    return flag;
                }

                // 念のため。
                if (_cIntensity == null) {
                    return flag;
                }

                // The marked points are merged into the mask before writing, so the file holds
                // both the loaded mask and the current marks. CoordinateNum below counts only the
                // current marks, not every nonzero mask pixel.
                _cIntensity.AddMaskData(_arrThresholdCoord.ToArray());

                int iHeight = _cIntensity.DataHeight;
                int iWidth = _cIntensity.DataWidth;

                SW = new System.IO.StreamWriter(_sMaskFile, false, System.Text.Encoding.GetEncoding("shift_jis"));
                string str1 = "";

                for (int i1 = 0; (i1 < (_cIntensity.Files.Length)); i1 += 1) {
                    SW.WriteLine("# ImageFile={0}", _cIntensity.Files[i1]);
                }

                SW.WriteLine("# Width={0}", iWidth);
                SW.WriteLine("# Height={0}", iHeight);
                // The threshold is written with three decimals, so 12.34567 becomes 12.346.
                SW.WriteLine("# DataThreshold={0:0.000}", _dDataThreshold);
                SW.WriteLine("# CoordinateNum={0}", _arrThresholdCoord.Count);

                // One line per image row, listing "x y" for each nonzero mask pixel, separated by
                // tabs. Row 2 with mask pixels at x=5 and x=9 gives "5 2\t9 2". A row with no
                // masked pixel still writes an empty line, so line k after the header is always
                // row k-1.
                for (int y = 0; (y < _cIntensity.DataHeight); y += 1) {
                    // Cancelling here leaves a partial file. Rows written so far are already
                    // flushed.
                    if (!(clsGuiUtil.checkRunProcCancel(bw, e))) {
                        return flag;
                    }

                    bool flag1 = false;
                    for (int x = 0; (x < (_cIntensity.DataWidth)); x += 1) {
                        if (!(_cIntensity.Mask[y][x].Equals(0))) {
                            if ((flag1)) {
                                str1 += "\t";
                            }
                            str1 += string.Format("{0} {1}", x, y);
                            flag1 = true;
                        }
                    }
                    SW.WriteLine(str1);
                    SW.Flush();

                    str1 = "";
                    flag1 = false;

                    bw.ReportProgress(y, strData);
                    System.Threading.Thread.Sleep(10);
                }

                strData = string.Format("<cap>{0}\t<vis>\t<percent>", "All complete.");
                bw.ReportProgress(_cIntensity.DataHeight, strData);
                System.Threading.Thread.Sleep(250);
            } catch (Exception ex) {
                string sErr = "Err SaveMaskData: " + ex.Message;
            } finally {
                if (!(SW == null)) {
                    SW.Close();
                    SW.Dispose();
                    SW = null;
                }
            }
            return flag;
        }

        /// <summary>
        /// Progress bar.
        /// </summary>
        private void ProgressChanged(int iProgressPercentage) {

            // Reentrancy guard: a report arriving while one is being handled is dropped, not
            // queued.
            if (_bProgressAction) {
                return;
            }

            _bProgressAction = true;
            try {
                // 得られたprocess%の正当性を確認
                if (iProgressPercentage < 0) {
                    _iProcessCurrent = 0;
                } else if (_iProcessMax <= iProgressPercentage) {
                    _iProcessCurrent = _iProcessMax;
                } else {
                    _iProcessCurrent = iProgressPercentage;
                }

                // process%を算出
                int iProcessNow = _iProcessCurrent;
                if (_bProcessPercent) {
                    // Percent mode scales by the maximum. With max 200 and current 50, the bar
                    // shows 25.
                    iProcessNow = (iProcessNow * 100 / _iProcessMax);
                }

                tsProgress_Update(iProcessNow);
            } catch (Exception ex) {
            } finally {
                _bProgressAction = false;
            }
        }

        private void bwSaveMask_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker bw = (BackgroundWorker)sender;
            funcSaveMaskData(sender, e);
        }

        private void bwSet_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker bw = (BackgroundWorker)sender;
            funcSet(sender, e);
        }

        private void bwStart_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker bw = (BackgroundWorker)sender;
            // A run that did not finish ends as Cancel, so no result of it is shown.
            if (!funcStart(sender, e)) {
                e.Cancel = true;
            }
        }

        private void bwAfterOutput_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker bw = (BackgroundWorker)sender;
            funcAfterOutput(sender, e);
        }

        // 受信コマンド処理
        private void ReceiveCommand(int iCommand, double dPoint, string[] arrFile) {
        }

        // 受信Tiff処理（bufferサイズイベント用）
        private void ReceiveData(double dPoint, string[] arrFile) {
        }

        // get command name.
        private string GetCommandString(int iCommand) {
            string ret = "Unknown";

            // Casting an int to an enum never throws. An undefined value comes back from ToString
            // as its digits, so 99 gives "99".
            emRemoteTraceCommand emCommand = (emRemoteTraceCommand)(-1);
            try {
                emCommand = (emRemoteTraceCommand)iCommand;
                ret = emCommand.ToString();
            } catch (Exception ex) {
                Console.WriteLine("Err: fGetCommandString " + ex.Message);
            }
            return ret;
        }

        private void SetParamControl() {
            _pfCenter = new PointF((float)nudCenterX.Value, (float)nudCenterY.Value);
            _dDistance = (double)nudDistance.Value;
            _dWavelength = (double)nudWavelength.Value;
            _dHorizontal = (double)nudHorizontal.Value;
            _dVertical = (double)nudVertical.Value;
            _dPixWidth = (double)nudPixWidth.Value;
            _dPixHeight = (double)nudPixHeight.Value;
            // A pitch entry must be selected. SelectedIndex -1 throws here.
            _dPixPitch = _arrPixPitch[cmbPixPitch.SelectedIndex].dValue;
        }

        /// <summary>
        /// Show開始した場合の処理です。
        /// </summary>
        private bool StartProcess() {
            bool flag = false;
            SetStatuslbl("Load image...");

            LockControl(false);
            // Handlers are detached so that the Value assignments below do not fire them. They are
            // reattached after the dialog whatever its result.
            nudScale.ValueChanged -= nudScale_ValueChanged;
            tbScale.ValueChanged -= tbScale_ValueChanged;
            nudIndex.ValueChanged -= nudIndex_ValueChanged;
            tbIndex.ValueChanged -= tbIndex_ValueChanged;
            clsGuiUtil.BeginUpdate(pbxMain);

            NorleTor.fmProgress fmProg;
            fmProg = new NorleTor.fmProgress("Processing by input condition", this.bwStart_DoWork);
            DialogResult ret = fmProg.ShowDialog(this);
            switch (ret) {
                case DialogResult.Cancel:
                    if ((fmProg.ErrMsg.Length > 0)) {
                        string pErrTrance = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                    }
                    // Cancel and Abort restore only the parameter for the active method.
                    if (_bThreshold) {
                        _dDataThreshold = _dBefThreshold;
                    } else {
                        _dSignificant = _dBefSignificant;
                    }
                    this.SetStatusInterrupt();
                    break;
                case DialogResult.Abort:
                    if ((fmProg.ErrMsg.Length > 0)) {
                        string pErrTrance = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                    }
                    if (_bThreshold) {
                        _dDataThreshold = _dBefThreshold;
                    } else {
                        _dSignificant = _dBefSignificant;
                    }
                    this.SetStatusInterrupt();
                    break;
                case DialogResult.OK:
                    flag = true;
                    this.SetStatusDone();
                    break;
            }

            if (ret.Equals(DialogResult.OK)) {

                // 距離スケールの最適化
                SetMainScaleMin();
                tbScale.Value = PBX_MAIN_MIN_SCALE;
                nudScale.Value = (decimal)PBX_MAIN_MIN_SCALE;
                DrawScaleImage(PBX_MAIN_MIN_SCALE);

                // Home
                btnHome_Click(null, null);

                // ヒストグラムの範囲を算出
                GetRangeHistogram(ref _iIndexStart, ref _iIndexLast);
                stTrackBarParam trackBar;
                // The track bar and numeric box show ring indexes 1-based. With _iIndexStart 0 and
                // _iIndexLast 99, the range shown is 1..100.
                trackBar = new stTrackBarParam(_iIndexStart + 1, _iIndexLast + 1, _iIndexStart + 1, 1, TickStyle.None);
                tbIndex_SetParam(trackBar);
                pnlIndex_SetVisible(true);
                nudIndex_SetParam(_iIndexStart + 1, _iIndexLast + 1, _iIndexStart + 1);
                SetCircleData(_iIndexStart);

                // データ情報
                SetDataInfo(false);

                // カラーテーブル
                dgvColorTable_SetAll();
            }

            // 再描画
            clsGuiUtil.EndUpdate(pbxMain);
            nudScale.ValueChanged += nudScale_ValueChanged;
            tbScale.ValueChanged += tbScale_ValueChanged;
            nudIndex.ValueChanged += nudIndex_ValueChanged;
            tbIndex.ValueChanged += tbIndex_ValueChanged;

            // Shows the significance level in force after a possible rollback on Cancel or Abort.
            nudSignificant.Value = (decimal)_dSignificant;

            LockControl(true);
            return flag;
        }

        /// <summary>
        /// Runs funcAfterOutput in a modal progress dialog, then resets the view the same way
        /// StartProcess does.
        /// </summary>
        private bool AfterOutput() {
            bool flag = false;
            SetStatuslbl("Reflect data...");

            LockControl(false);
            nudScale.ValueChanged -= nudScale_ValueChanged;
            tbScale.ValueChanged -= tbScale_ValueChanged;
            nudIndex.ValueChanged -= nudIndex_ValueChanged;
            tbIndex.ValueChanged -= tbIndex_ValueChanged;
            clsGuiUtil.BeginUpdate(pbxMain);

            NorleTor.fmProgress fmProg;
            fmProg = new NorleTor.fmProgress("Processing by input condition", this.bwAfterOutput_DoWork);
            DialogResult ret = fmProg.ShowDialog(this);
            switch (ret) {
                case DialogResult.Cancel:
                    if ((fmProg.ErrMsg.Length > 0)) {
                        string pErrTrance = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                    }
                    if (_bThreshold) {
                        _dDataThreshold = _dBefThreshold;
                    } else {
                        _dSignificant = _dBefSignificant;
                    }
                    this.SetStatusInterrupt();
                    break;
                case DialogResult.Abort:
                    if ((fmProg.ErrMsg.Length > 0)) {
                        string pErrTrance = (fmProg.ErrMsg + ("\r" + ("\n" + fmProg.ErrTrace)));
                    }
                    if (_bThreshold) {
                        _dDataThreshold = _dBefThreshold;
                    } else {
                        _dSignificant = _dBefSignificant;
                    }
                    this.SetStatusInterrupt();
                    break;
                case DialogResult.OK:
                    flag = true;
                    this.SetStatusDone();
                    break;
            }

            if (ret.Equals(DialogResult.OK)) {

                // 距離スケールの最適化
                SetMainScaleMin();
                tbScale.Value = PBX_MAIN_MIN_SCALE;
                nudScale.Value = (decimal)PBX_MAIN_MIN_SCALE;
                DrawScaleImage(PBX_MAIN_MIN_SCALE);

                // Home
                btnHome_Click(null, null);

                // ヒストグラムの範囲を算出
                GetRangeHistogram(ref _iIndexStart, ref _iIndexLast);
                stTrackBarParam trackBar;
                trackBar = new stTrackBarParam(_iIndexStart + 1, _iIndexLast + 1, _iIndexStart + 1, 1, TickStyle.None);
                tbIndex_SetParam(trackBar);
                pnlIndex_SetVisible(true);
                nudIndex_SetParam(_iIndexStart + 1, _iIndexLast + 1, _iIndexStart + 1);
                SetCircleData(_iIndexStart);

                // データ情報
                SetDataInfo(false);

                // カラーテーブル
                dgvColorTable_SetAll();
            }

            // 再描画
            clsGuiUtil.EndUpdate(pbxMain);
            nudScale.ValueChanged += nudScale_ValueChanged;
            tbScale.ValueChanged += tbScale_ValueChanged;
            nudIndex.ValueChanged += nudIndex_ValueChanged;
            tbIndex.ValueChanged += tbIndex_ValueChanged;
            nudSignificant.Value = (decimal)_dSignificant;

            LockControl(true);
            return flag;
        }
        #endregion
    }
}
