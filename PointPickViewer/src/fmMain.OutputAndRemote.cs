/*
 * Loads plot files into the shared _cThread.PlotDatas, builds one value per file at the chosen
 * point into m_cPointData, and writes that data, the chart image or a full dump to files the user
 * picks. Remote commands enter through ReceiveCommand, and the handlers that touch controls go
 * through Invoke so they run on the form's thread. Monitoring start and stop switch the list,
 * buttons, menus and draw timer between an editing state and a monitoring state. SetStatuslbl
 * keeps the last status text so the Done and interrupted messages can be appended to it. On
 * closing, the form restores the two environment variables, offers to save the point data and then
 * releases grids and the Python helper.
 */
using clsImgAggrPrj;
using RemoteTrance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Point = System.Drawing.Point;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        #region private method
        /// <summary>
        /// 指定のファイルからプロットポイントのデータを取得
        /// </summary>
        /// <remarks>
        /// 透過率計算対応
        /// </remarks>
        private clsPlotPointParam GetPointParam(clsPlotData cData)
        {
            // The object is always newly created here. Data is the approximation at the current
            // m_dPoint, so m_dPoint must already hold the point to evaluate before this runs.
            clsPlotPointParam cRtn = new clsPlotPointParam
            {
                Id = cData.Id,
                OutputType = cData.OutputType,
                FileName = cData.FileName,
                PlotFlg = cData.PlotFlg,
                PlotMode = cData.PlotMode,
                Data = GetMainDataApproxmation(m_dPoint, cData),
                Transmittance = cData.Transmittance
            };
            return cRtn;
        }
        #endregion

        #region PlotDatasからX軸の最大、最小、Y軸の最大、最小を取得
        /// <summary>
        /// PlotDatasからX軸の最大、最小を取得
        /// </summary>
        private bool GetAllRangeX(ref double retMin, ref double retMax, ref double retLogMin, ref double retLogMax)
        {
            // Returns false with all four outputs at 0 when there is no plot data or the first
            // file has no rows. The range comes only from the first file, taking its first row as
            // the minimum and its last row as the maximum, which matches the true X range only
            // when Col1 is ascending.
            bool rtn = false;
            retMin = 0;
            retMax = 0;
            retLogMin = 0;
            retLogMax = 0;
            if (_cThread.PlotDatas.Length > 0 &&
                _cThread.PlotDatas[0].arrData.Length > 0)
            {
                retMin = clsCommonUtil.getRoundNumeric(_cThread.PlotDatas[0].arrData[0].Col1, 5, 2);
                retMax = clsCommonUtil.getRoundNumeric(_cThread.PlotDatas[0].arrData[(_cThread.PlotDatas[0].arrData.Length - 1)].Col1, 5, 1);
                // A log value is computed only for a positive bound, since Log10 of 0 is -Infinity
                // and of a negative is NaN; for example retMin 0.001 gives retLogMin -3, while
                // retMin 0 leaves retLogMin at 0.
                if (retMin > 0)
                {
                    retLogMin = System.Math.Log10(retMin);
                }
                if (retMax > 0)
                {
                    retLogMax = System.Math.Log10(retMax);
                }
                rtn = true;
            }
            return rtn;
        }
        #endregion

        #region ファイルパス取得処理
        /// <summary>
        /// ファイルパス取得処理
        /// </summary>
        /// <remarks>
        /// PlotDatasにファイル情報登録
        /// </remarks>
        private bool EntryPlotFileList(string[] arrFile)
        {
            // Files are loaded one at a time in the given order. The progress bar is sized to the
            // number of files before the loop, and the point data is cleared because it no longer
            // matches the plot data being loaded.
            string errmsg = "";
            bool bLoad = true;
            List<clsPlotData> cWk = new List<clsPlotData>();
            cWk.Clear();
            clsPlotData[] cWkArr = new clsPlotData[arrFile.Length];
            string sStatusMsg = "File load ...";
            SetStatuslbl(sStatusMsg);
            // ファイル読込 プログレスバー初期化
            tsProgress_Set(arrFile.Length, 0);
            tsProgress_Visible(true);
            m_cPointData.ClearData();

            ParallelOptions options = new ParallelOptions();
            options.MaxDegreeOfParallelism = 5;

            int iTmpStatusCount = 0;
            foreach (var sWkFile in arrFile)
            {
                errmsg = "";
                // A file that fails CheckEntryFile stops the whole load and its message is shown,
                // whereas a file that passes the check but fails LoadPlotFile is only left out of
                // cWk and the loop goes on.
                if (CheckEntryFile(sWkFile, ref errmsg))
                {
                    errmsg = "";
                    clsPlotData clsWkPlotData = null;
                    emOutputType emOutType = emOutputType.None;
                    // Each file is loaded with the output type of the first entry already in
                    // PlotDatas, or None when nothing is loaded yet, so later files follow the
                    // type of the first one.
                    if (_cThread.PlotDatas.Length > 0)
                    {
                        emOutType = _cThread.PlotDatas[0].OutputType;
                    }
                    bool bUpdateMaxMin = false;
                    // iTmpStatusCount counts finished iterations, so only the files at positions 0
                    // to 4 of arrFile are loaded with bUpdateMaxMin set; from the sixth file on it
                    // is false.
                    if(iTmpStatusCount < 5)
                    {
                        bUpdateMaxMin = true;
                    }
                    if (LoadPlotFile(sWkFile, emOutType, bUpdateMaxMin, ref clsWkPlotData, ref errmsg))
                    {
                        cWk.Add(clsWkPlotData);
                    }
                }
                else
                {
                    bLoad = false;
                    break;
                }
                // DoEvents lets the progress bar repaint during this synchronous loop, and it also
                // lets other queued UI events run between files.
                Application.DoEvents();
                tsProgress_Update(++iTmpStatusCount);
            }
            if (bLoad)
            {
                tsProgress_Update(arrFile.Length);
                // The form-wide output type is taken from the first plot entry only while it is
                // still None. This reads PlotDatas[0], so it requires at least one entry to exist
                // after a successful load.
                if (m_emOutputType.Equals(emOutputType.None))
                {
                    m_emOutputType = _cThread.PlotDatas[0].OutputType;
                }
                // 標準偏差設定 for 誤差範囲 
                SetMainPlotStdDiv();
                // Id振り直し
                SetDataId();
                SetStatuslbl("");
                tsProgress_Visible(false);
            }
            else
            {
                // ここに来た場合ファイルロード失敗
                clsCommonUtil.showMsg(errmsg, 0);
                // errmsg here holds the CheckEntryFile message of the file that ended the loop.
                SetStatuslbl("");
                tsProgress_Visible(false);
            }
            return bLoad;
        }
        #endregion

        #region RemoteTraceからの受信
        /// <summary>
        /// RemoteTraceからの受信
        /// </summary>
        private void ReceiveCommand(int iCommand, double dPoint, string[] arrFile)
        {
            // The cast does not check iCommand, so a value with no matching case reaches default
            // and is ignored. DirectEntry shows the form directly, while the other cases go
            // through helpers that use Invoke.
            switch ((emRemoteTraceCommand)iCommand)
            {
                case emRemoteTraceCommand.DirectEntry:
                    base.Show();
                    break;
                case emRemoteTraceCommand.END:
                    RemoteFormClose();
                    break;
                case emRemoteTraceCommand.UpdatePlotData:
                case emRemoteTraceCommand.NewDataPoint:
                    // The monitor timer is started only if drawing is not already running, and
                    // before the files are handed over, because starting it clears the file list.
                    m_dPoint = dPoint;
                    // m_dPoint is replaced on every update or new point, even when the timer is
                    // already running, so the next SetPointData evaluates the new point unless
                    // m_dEntryPoint is set.
                    if (!tmDraw.Enabled)
                    {
                        RemoteTimerStart();
                    }
                    _cThread.ReceiveData(arrFile);
                    break;
                case emRemoteTraceCommand.OutputData:
                    // The save prompt runs through Invoke, so the caller waits until the user has
                    // answered it.
                    RemoteDataOutput();
                    break;
                case emRemoteTraceCommand.StartMonitor:
                    RemoteTimerStart();
                    break;
                case emRemoteTraceCommand.StopMonitor:
                    RemoteTimerStop();
                    break;
                case emRemoteTraceCommand.Clear:
                    // The list-clear button handler is reused with a null sender and null event
                    // args, so that handler must not read either argument.
                    btnListClear_Click(null, null);
                    break;
                default: break;
            }
        }
        #endregion

        #region モニタリングフォルダのファイルを取得
        /// <summary>
        /// モニタリングフォルダのファイルを取得
        /// </summary>
        /// <returns></returns>
        private string[] GetMonitorDirectry()
        {
            // Returns null, not an empty array, when no monitor object exists, so callers must
            // check for null before using the list.
            string[] sRtn = null;
            if (CLS_MONITOR != null)
            {
                sRtn = CLS_MONITOR.GetFileList();
            }
            return sRtn;
        }
        #endregion

        #region 選択座標の値を更新する
        /// <summary>
        /// 選択座標の値を更新する
        /// </summary>
        private bool SetPointData()
        {
            // Rebuilds m_cPointData from scratch with one entry per plot entry, evaluated at the
            // current point, then updates the transmittance controls. It returns false when there
            // is no point container, no point, or no plot data. Any exception is shown in a
            // message box and the result is false.
            bool bRtn = false;
            try
            {
                if (m_cPointData == null)
                {
                    return bRtn;
                }
                // Zero means no point has been chosen in both fields, so a point exactly at 0 can
                // never be evaluated.
                if (m_dPoint == 0 && m_dEntryPoint == 0)
                {
                    return bRtn;
                }
                // A nonzero entry point overrides the point received remotely; for example,
                // m_dPoint 500.2 with m_dEntryPoint 480.0 evaluates at 480.0. MonitorStop resets
                // m_dEntryPoint to 0, which lets the remote point apply again.
                if (m_dEntryPoint != 0)
                {
                    m_dPoint = m_dEntryPoint;
                }
                clsGuiUtil.lbl_SetTextDouble(lblPoint, m_dPoint, clsCommonUtil.getFormatToString(7), false);
                lblDisplayRange_SetText();
                if (_cThread.PlotDatas.Length > 0)
                {
                    // ステータスバー プログレスバー初期化
                    string sStatusMsg = "PointPick plot ...";
                    SetStatuslbl(sStatusMsg);
                    // ファイル読込 プログレスバー初期化
                    tsProgress_Set(_cThread.PlotDatas.Length, 0);
                    tsProgress_Visible(true);
                    // Clearing before refilling keeps one entry per current plot entry, in the
                    // same order as PlotDatas. Chart clicks use that order to map a point back to
                    // a file row.
                    m_cPointData.ClearData();
                    for (int i = 0; i < _cThread.PlotDatas.Length; i++)
                    {
                        clsPlotPointParam cWk = GetPointParam(_cThread.PlotDatas[i]);
                        if (cWk != null)
                        {
                            m_cPointData.AddData(cWk);
                        }
                        // The bar is set to i after item i is done, so it runs one step behind
                        // until the final update after the loop sets it to the full count.
                        tsProgress_Update(i);
                        Application.DoEvents();
                    }
                    tsProgress_Update(_cThread.PlotDatas.Length);

                    // 透過率変換出力可能判定 
                    m_bTransmittanceEnable = CheckTransmittanceEnable();
                    // When transmittance is not available, the switch is disabled and also
                    // unchecked, so it cannot stay on for data that does not support it.
                    lblTransmittance_SetVisible(m_bTransmittanceEnable);
                    ckbSwitchTransmittance.Enabled = m_bTransmittanceEnable;
                    if (!m_bTransmittanceEnable)
                    {
                        ckbSwitchTransmittance.Checked = false;
                    }
                    // ステータスバー プログレスバー初期化
                    SetStatuslbl("");
                    tsProgress_Visible(false);

                    // The numeric box is seeded from m_dPoint only while it still reads 0, so a
                    // value already entered is not overwritten. A value outside the decimal range
                    // would throw here and be reported by the catch.
                    if (ntbPoint.Value == 0)
                    {
                        ntbPoint.Value = (decimal)m_dPoint;
                    }
                    bRtn = true;
                }
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(string.Format("SetPointData err: {0}", ex.Message), 0);
                bRtn = false;
            }
            return bRtn;
        }
        #endregion

        #region 処理状態の更新
        #region 中止完了
        /// <summary>
        /// Appends to the last text given to SetStatuslbl without changing it; after
        /// SetStatuslbl("All data outputting ...") this shows "All data outputting ...
        /// interrupted.".
        /// </summary>
        public void SetStatusInterrupt()
        {
            string sMsg = m_sStatusMsg + " interrupted.";
            tsStatus_SetText(sMsg);
        }
        #endregion
        #region 完了
        /// <summary>
        /// Same as the interrupted case but with " Done."; if the last status was "" the bar shows
        /// just " Done.".
        /// </summary>
        public void SetStatusDone()
        {
            string sMsg = m_sStatusMsg + " Done.";
            tsStatus_SetText(sMsg);
        }
        #endregion
        #region Status表示
        public void SetStatuslbl(string sMsg)
        {
            // Stored so that SetStatusDone and SetStatusInterrupt can append their suffix to the
            // current operation's text.
            m_sStatusMsg = sMsg;
            tsStatus_SetText(m_sStatusMsg);
        }
        #endregion
        #endregion

        #region メモリ表示更新
        /// <summary>
        /// With an empty def the current memory figure is shown, and otherwise def is shown as
        /// given. Outside debug mode the label is blanked at the end, so the text built above is
        /// discarded.
        /// </summary>
        private void SetTotalMem(string def = "")
        {
            tsMem.Text = "TotalMemory: ";
            if (def.Length == 0)
            {
                tsMem.Text += clsCommonUtil.getMemoryInfo() + " byte.";
            }
            else
            {
                tsMem.Text += def;
            }
            if (!m_bDebug)
            {
                tsMem.Text = "";
            }
        }
        #endregion

        #region コマンドの読み出し
        private string GetCommandString(int iCommand)
        {
            string sRtn = "Unknown";
            // Casting an int to an enum never throws, so an undefined value such as 99 comes back
            // as the text "99" from ToString and not as "Unknown"; the catch is reached only if
            // ToString itself fails.
            emRemoteTraceCommand emCommand = (emRemoteTraceCommand)(-1);
            try
            {
                emCommand = (emRemoteTraceCommand)iCommand;
                sRtn = emCommand.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Err: fGetCommandString " + ex.Message);
            }
            return sRtn;
        }
        #endregion

        #region 操作コントロールを画像として保存
        /// <summary>
        /// 操作コントロールを画像として保存
        /// </summary>
        /// <param name="c">画像出力を行いたいコントロール</param>
        /// <param name="file">出力ファイル</param>
        private void SaveControlImage(Control c, string file)
        {
            // Renders the control into a bitmap of its own size, copies that onto a white-filled
            // bitmap of the same size, and saves the copy in a format chosen from the file
            // extension.
            int w = c.Size.Width;
            int h = c.Size.Height;
            int x = 0;
            int y = 0;
            ImageFormat imgfarmat = ImageFormat.Jpeg;
            string ext = clsCommonUtil.getFileExtension(file);

            // The extension is compared by exact equality with the lowercase strings, and any
            // other result keeps the JPEG default while the file name stays as given.
            if (ext.Equals(".jpg"))
            {
                imgfarmat = System.Drawing.Imaging.ImageFormat.Jpeg;
            }
            else if (ext.Equals(".png"))
            {
                imgfarmat = System.Drawing.Imaging.ImageFormat.Png;
            }
            else if (ext.Equals(".bmp"))
            {
                imgfarmat = System.Drawing.Imaging.ImageFormat.Bmp;
            }
            // DrawToBitmap captures the control as it currently appears, starting at its top-left
            // corner.
            var bmp = new Bitmap(w, h);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, w, h));
            x = bmp.Width;
            y = bmp.Height;
            // 画像が崩れないためにリサイズ処理を行う。
            Bitmap trimmedBMP = new Bitmap(x, y);
            int moveY = 0;
            using (Graphics gh = Graphics.FromImage(trimmedBMP))
            {
                // Nearest-neighbour interpolation copies pixels without blending at the edges;
                // source and target are the same size here.
                gh.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor; // 破目がきれいになった。
                gh.FillRectangle(Brushes.White, 0, 0, x, y);
                gh.DrawImage(bmp, 0, moveY, w, h);
            }
            trimmedBMP.Save(file, imgfarmat);
            // Both bitmaps are released only after Save has written the file.
            bmp.Dispose();
            trimmedBMP.Dispose();
            bmp = null;
            trimmedBMP = null;
        }
        #endregion

        #region データ出力処理(プロットデータ書き出し)
        /// <summary>
        /// データ出力処理
        /// </summary>
        /// <paramref name="retErr">
        /// [out] 結果出力メッセージ
        /// </paramref>
        /// <returns>true: 出力 false: 未出力</returns>
        private bool OutputPointPickData(ref string retErr)
        {
            // bCheck starts as "nothing to output" and is cleared only when point data exists with
            // at least one entry. On a successful save the file name and timestamp go into
            // m_stLastOutput, which the save prompt later shows as the last output.
            bool bCheck = true;
            bool bRtn = false;
            retErr = "";
            if(m_cPointData != null && m_cPointData.arrData.Length > 0)
            {
                bCheck = false;
            }
            if (bCheck)
            {
                bRtn = false;
                retErr = "No deta.";
            }
            else
            {
                SetStatuslbl("Data outputting ...");
                string sOutputDate = "";
                string[] sOutputHeader = null;
                string sRetMsg = "";
                string sAddErr = "";
                string sFilter = "dat file(*.dat)|*.dat";
                string sDefExt = "dat";
                string sTitle = "Output point pick data";

                string sOutputFile = clsGuiUtil.getSaveFile(sFilter, sDefExt, sTitle, "", "PointPick");
                // An empty path is treated as cancellation and is reported as an interrupted
                // output.
                if (sOutputFile.Length > 0)
                {
                    // Transmittance availability is checked again here instead of relying on the
                    // value left by the last SetPointData.
                    m_bTransmittanceEnable = CheckTransmittanceEnable();

                    // The same timestamp string goes into the header and into m_stLastOutput, so
                    // the save prompt shows the time that was written into the file.
                    sOutputDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                    sOutputHeader = GetOutputHeaderLine(m_cPointData, sOutputDate);
                    sRetMsg = "";
                    sAddErr = "";
                    if (SaveOutputData(sOutputFile, sOutputHeader, m_cPointData, ref sAddErr))
                    {
                        m_stLastOutput = new stFileInfo(sOutputFile, sOutputDate);
                        sRetMsg = "The output was completed.";
                        bRtn = true;
                    }
                    else
                    {
                        // sRetMsg is still empty at this point, so retErr becomes the save error
                        // followed by a line break.
                        sRetMsg += sAddErr + "\r\n";
                        retErr += sRetMsg;
                        bRtn = false;
                    }
                }
                else
                {
                    bRtn = false;
                    retErr = "The output was Interrupted.";
                }
            }
            return bRtn;
        }
        #endregion

        #region 拡大率指定時値を保存しておく
        /// <summary>
        /// 拡大率指定時値を保存しておく
        /// </summary>
        private void SetRangeYMaxMin(double dMax, double dMin)
        {
            // Each bound is stored only when the new value passes checkDoubleValueEnable and the
            // stored bound does not, so the first valid value is kept and later ones are ignored.
            // For example, with Max not yet valid, calls with 10 and then 20 leave Max at 10.
            if (clsCommonUtil.checkDoubleValueEnable(dMax))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(m_cMainYRange.Max))
                {
                    m_cMainYRange.Max = dMax;
                }
            }
            if (clsCommonUtil.checkDoubleValueEnable(dMin))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(m_cMainYRange.Min))
                {
                    m_cMainYRange.Min = dMin;
                }
            }
        }
        #endregion

        #region Y軸の最大、最小を設定
        /// <summary>
        /// Y軸の最大、最小を設定
        /// 正常の場合判定
        /// </summary>
        /// <param name="dMax"></param>
        public void SetResetYMaxMin(double dMax, double dMin)
        {
            // Keeps a running envelope in which Max only grows and Min only shrinks, counting only
            // valid positive values. For example, with Max 5, dMax 8 raises it to 8 and a later
            // dMax 3 leaves 8; dMin -1 or 0 is ignored.
            if (clsCommonUtil.checkDoubleValueEnable(dMax))
            {
                if (dMax > 0)
                {
                    // When the stored bound is not yet valid, the first acceptable value sets it
                    // directly with no comparison.
                    if (!clsCommonUtil.checkDoubleValueEnable(m_cYRangeReset.Max))
                    {
                        m_cYRangeReset.Max = dMax;
                    }
                    else
                    {
                        if (m_cYRangeReset.Max < dMax)
                        {
                            m_cYRangeReset.Max = dMax;
                        }
                    }
                }
            }
            if (clsCommonUtil.checkDoubleValueEnable(dMin))
            {
                if (dMin > 0)
                {
                    if (!clsCommonUtil.checkDoubleValueEnable(m_cYRangeReset.Min))
                    {
                        m_cYRangeReset.Min = dMin;
                    }
                    else
                    {
                        if (m_cYRangeReset.Min > dMin)
                        {
                            m_cYRangeReset.Min = dMin;
                        }
                    }
                }
            }
        }
        #endregion

        #region Y軸の最大、最小を設定（対数用）
        /// <summary>
        /// Y軸の最大、最小を設定
        /// 正常の場合判定
        /// </summary>
        /// <param name="dMax"></param>
        public void SetLogResetYMaxMin(double dMax, double dMin)
        {
            // Same widening envelope as SetResetYMaxMin, but zero and negative values are accepted
            // too. For example, with Min -2, a dMin of -3 lowers it to -3 and a dMin of 1 leaves
            // it.
            if (clsCommonUtil.checkDoubleValueEnable(dMax))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(m_cYRangeLogReset.Max))
                {
                    m_cYRangeLogReset.Max = dMax;
                }
                else
                {
                    if (m_cYRangeLogReset.Max < dMax)
                    {
                        m_cYRangeLogReset.Max = dMax;
                    }
                }
            }
            if (clsCommonUtil.checkDoubleValueEnable(dMin))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(m_cYRangeLogReset.Min))
                {
                    m_cYRangeLogReset.Min = dMin;
                }
                else
                {
                    if (m_cYRangeLogReset.Min > dMin)
                    {
                        m_cYRangeLogReset.Min = dMin;
                    }
                }
            }
        }
        #endregion

        #region プロット画像の出力
        /// <summary>
        /// プロット画像の出力
        /// </summary>
        /// <param name="retErr">[out] 出力結果</param>
        /// <returns>true: 出力 false: 未出力</returns>
        private bool OutputPointPickImage(ref string retErr)
        {
            bool bRtn = false;
            retErr = "";
            string sFilter = "";
            string sDefExt = "";
            string sTitle = "";
            string sInit = "";
            // 画像フィルター作成
            string[] sExt = new string[] { ".png", ".jpg", ".bmp" };
            // Builds the save-dialog filter by joining one pair per extension with "|"; after all
            // three passes it reads "png file(*.png)|*.png|jpg file(*.jpg)|*.jpg|bmp
            // file(*.bmp)|*.bmp".
            for(int i = 0; i < sExt.Length; i++)
            {
                string sExtStr = sExt[i].Replace(".", "");
                if(sFilter.Length > 0)
                {
                    sFilter += "|";
                }
                sFilter += sExtStr + " file(*" + sExt[i] + ")|*" + sExt[i];
            }
            sTitle = "Output point pick data image";

            string sOutputFile = clsGuiUtil.getSaveFile(sFilter, sDefExt, sTitle, sInit, "PointPick");
            if (sOutputFile.Length > 0)
            {
                ChartImageFormat chartformat = ChartImageFormat.Png;
                string ext = clsCommonUtil.getFileExtension(sOutputFile);
                // The extension is compared ignoring case, so ".JPG" also gives JPEG. Anything
                // other than jpg or bmp is saved as PNG.
                if (string.Compare(ext, ".jpg", true) == 0)
                {
                    chartformat = ChartImageFormat.Jpeg;
                }
                else if (string.Compare(ext, ".bmp", true) == 0)
                {
                    chartformat = ChartImageFormat.Bmp;
                }
                else
                {
                    chartformat = ChartImageFormat.Png;
                }
                // 描画抑止
                clsGuiUtil.BeginUpdate(chtPointPick);
                // The format gives seven decimals, so a point of 532.1 becomes the title "point:
                // 532.1000000".
                Title wktitle = new Title(string.Format("point: {0:0.0000000}", m_dPoint));
                chtPointPick.Titles.Add(wktitle);
                // The axis title is set before saving and is left in place afterwards.
                chtPointPick.ChartAreas[0].AxisX.Title = "Frame number";
                chtPointPick.SaveImage(sOutputFile, chartformat);
                // Clear removes every chart title, not only the one added above.
                chtPointPick.Titles.Clear();
                // 描画許可
                clsGuiUtil.EndUpdate(chtPointPick);
                bRtn = true;
            }
            else
            {
                bRtn = false;
                retErr = "The output was Interrupted.";
            }
            return bRtn;
        }
        #endregion

        #region all3d指定 ダンプデータ出力
        /// <summary>
        /// 全データの出力
        /// </summary>
        /// <remark>
        /// ダンプの様式で出力
        /// </remark>
        /// <param name="retErr">[out] 出力結果</param>
        /// <returns>true: 出力 false: 未出力</returns>
        private bool OutputAllData(ref string retErr)
        {
            // bRtn starts true and is cleared only on cancellation or a failed save. Every plot
            // entry in _cThread.PlotDatas is written, while the header is built from m_cPointData.
            // The status bar then gets Done or interrupted appended to "All data outputting ...".
            bool bRtn = false;
            retErr = "";
            SetStatuslbl("All data outputting ...");
            bRtn = true;
            // ------------------------------
            // 出力ファイル名取得 
            // ------------------------------
            string sFilter = "dat file(*.dat)|*.dat";
            string sDefExt = "dat";
            string sTitle = "Output all data";
            string sInit = "";
            string sOutputFile = clsGuiUtil.getSaveFile(sFilter, sDefExt, sTitle, sInit, "matrix");
            string sOutputDate = "";
            string[] sOutputHeader = null;
            string sRetMsg = "";
            string sWorkMsg = "";
            if (sOutputFile.Length > 0)
            {
                // 全データ出力
                sOutputDate = clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
                sOutputHeader = GetOutput3dHeaderLine(m_cPointData, sOutputDate);
                sRetMsg = "";
                sWorkMsg = "";
                // The dump takes the loaded plot data itself, not the point values, so it covers
                // every file, including when no point has been evaluated.
                if (!SaveOutput3dData(sOutputFile, sOutputHeader, _cThread.PlotDatas, ref sWorkMsg))
                {
                    sRetMsg += sWorkMsg + "\r\n";
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
                sRetMsg += "The output was Interrupted.";
            }
            if (bRtn)
            {
                SetStatusDone();
            }
            else
            {
                SetStatusInterrupt();
            }
            // retErr is set only when there is a message, so it stays empty on success.
            if(sRetMsg.Length > 0)
            {
                retErr = sRetMsg;
            }
            return bRtn;
        }
        #endregion

        #region データ出力確認処理
        /// <summary>
        /// データ出力確認処理
        /// </summary>
        /// <remarks>
        /// 終了処理の２か所から呼ばれる
        /// 終了処理直前、もしくはRemote経由での出力コマンドが渡されたタイミング
        /// </remarks>
        private void RemoteDataOutput()
        {
            // Invoke runs the prompt on the form's thread and waits for it to finish before
            // returning to the caller.
            Invoke(new RemoteTraceDelegate(ComfirmOutputData));
        }
        /// <summary>
        /// Asks to save only when point data exists and its first entry has Data. The prompt shows
        /// the last output time and file name, or "none" if nothing has been written, and Yes leads
        /// to OutputPointPickData with its own file dialog. FormClosing calls this directly,
        /// without Invoke.
        /// </summary>
        private void ComfirmOutputData()
        {
            if (m_cPointData != null
                && m_cPointData.arrData.Length > 0
                && m_cPointData.arrData[0].Data != null)
            {
                string sDateValue = DEF_STR;
                string sFileName = DEF_STR;
                // A non-empty date means a previous output was recorded; otherwise the prompt
                // shows "none" and leaves out the file name line.
                if (m_stLastOutput.sDate.Length > 0)
                {
                    sDateValue = m_stLastOutput.sDate;
                    if (m_stLastOutput.sFileName.Length > 0)
                    {
                        sFileName = m_stLastOutput.sFileName;
                    }
                }
                else
                {
                    sDateValue = "none";
                    sFileName = "";
                }
                string sMes = "Do you want to save it?\r\n\r\n";
                sMes += "- Last output: " + sDateValue + "\r\n";
                if (sFileName.Length > 0)
                {
                    sMes += "- FileName: " + sFileName + "\r\n";
                }
                if (clsCommonUtil.showMsg(sMes, 3) == DialogResult.Yes)
                {
                    string sErrMsg = "";
                    // 保存する場合は、保存ダイアログを表示し保存する。
                    if (OutputPointPickData(ref sErrMsg))
                    {
                        SetStatusDone();
                    }
                    else
                    {
                        // A cancelled dialog also ends here, and it is reported with the
                        // "Interrupted" message from OutputPointPickData.
                        clsCommonUtil.showMsg(sErrMsg, 0);
                        SetStatusInterrupt();
                    }
                }
            }
        }
        #endregion

        #region 終了処理
        private void CloseForm()
        {
            // Close raises FormClosing, which can still cancel the close while the 3D plot window
            // is open.
            Close();
        }
        #endregion

        #region 動作
        #region 動作：フォルダモニタリング開始
        private void MonitorStart()
        {
            // Monitoring locks out output, file drop and list clearing, disables the Open and
            // Output menu items, marks the title, and only then starts the draw timer.
            m_bMonitorStop = false;
            btnOutput.Enabled = false;
            dgvFileList.AllowDrop = false;
            btnListClear.Enabled = false;
            m_bMonitor = true;
            SetMenuEnable(false);
            SetTitleStatus("Monitor");
            tmDraw_TimeStart();
        }
        #endregion

        #region 動作：フォルダモニタリング終了
        private void MonitorStop()
        {
            // Reverses the lock on output, file drop and list clearing, and sets m_bMonitorStop
            // instead of stopping the draw timer here.
            m_bMonitorStop = true;
            btnOutput.Enabled = true;
            dgvFileList.AllowDrop = true;
            btnListClear.Enabled = true;
            m_bMonitor = false;
            // Clearing the entry point lets the point sent by remote commands take effect again in
            // SetPointData.
            m_dEntryPoint = 0;
            SetTitleStatus("");
        }
        #endregion

        #region メニューボタンの有効無効設定
        private void SetMenuEnable(bool bEnable)
        {
            // Each item is looked up with IndexOf, so an item that is not in the File drop-down
            // gets -1 and is skipped rather than causing an error.
            int iTmpMenuIndex = fileToolStripMenuItem.DropDownItems.IndexOf(openToolStripMenuItem);
            if (iTmpMenuIndex >= 0)
            {
                fileToolStripMenuItem.DropDownItems[iTmpMenuIndex].Enabled = bEnable;
            }
            iTmpMenuIndex = fileToolStripMenuItem.DropDownItems.IndexOf(outputToolStripMenuItem);
            if (iTmpMenuIndex >= 0)
            {
                fileToolStripMenuItem.DropDownItems[iTmpMenuIndex].Enabled = bEnable;
            }
        }
        #endregion

        #region コマンド受信：終了コマンドがきた時
        /// <summary>
        /// モニタリング終了コマンドが届いた時の処理
        /// </summary>
        private void RemoteFormClose()
        {
            // Closing is moved onto the form's thread with Invoke because this is reached from
            // ReceiveCommand.
            Invoke(new RemoteTraceDelegate(CloseForm));
        }
        #endregion

        #region ボタン：モニタータイマースタート
        /// <summary>
        /// モニタータイマースタート
        /// </summary>
        private void RemoteTimerStart()
        {
            // MonitorStart finishes on the form's thread before the thread's file list is cleared.
            // In ReceiveCommand this clearing comes before ReceiveData, which is why the timer
            // must be started first there.
            Invoke(new RemoteTraceDelegate(MonitorStart));
            if (_cThread != null)
            {
                _cThread.ClearFiles();
            }
        }
        #endregion

        #region ボタン：モニタータイマーストップ
        /// <summary>
        /// モニタータイマーストップ
        /// </summary>
        private void RemoteTimerStop()
        {
            Invoke(new RemoteTraceDelegate(MonitorStop));
        }
        #endregion
        #endregion

        #region イベント
        #region フォームを閉じるいべんと
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both timers are stopped before the 3D-window check, so if the close is cancelled
            // they stay stopped.
            tmDraw.Stop();
            tmMemory.Stop();
            // 3Dプロット表示中には閉じられない/閉じると強制終了する
            if (_cPython != null)
            {
                // Closing is refused while the 3D plot window is shown; setting e.Cancel keeps the
                // form open.
                if (_cPython.DisplayWindow)
                {
                    clsCommonUtil.showMsg("Please close the 3D plot window.", 0);
                    e.Cancel = true;
                    return;
                }
            }
            // 環境変数の後始末
            if (_sBeforeEnvironmentalVariables.Length > 0)
            {
                // The previously saved value is restored, and when it was empty, passing null
                // removes the variable from this process instead.
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, _sBeforeEnvironmentalVariables);
            }
            else
            {
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, null);
            }
            string sWork = Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
            if (_sBeforePath.Length > 0)
            {
                // PATH is handled the same way: the saved value is restored, or the variable is
                // removed when the saved value was empty.
                Environment.SetEnvironmentVariable(STR_ENV_PATH, _sBeforePath);
            }
            else
            {
                Environment.SetEnvironmentVariable(STR_ENV_PATH, null);
            }
            sWork = Environment.GetEnvironmentVariable(STR_ENV_PATH);
            // 終了時のデータ出力確認
            ComfirmOutputData();
            // The save prompt runs before this, so the user can still write data while the form is
            // closing.
            SetStatuslbl("Form Closing ...");
        }
        #endregion

        #region フォームが閉じた時のイベント
        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {

            string sDebugData = "";
            sDebugData = "-->fmMain_FormClosed";
            // Writes a timestamped marker to the console when the form has closed.
            Console.WriteLine(clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.ffffff") + " " + sDebugData);
            if (CLS_SERVER != null)
            {
                CLS_SERVER = null;
            }
            // The timers are disabled before the grids and point data are released, which keeps a
            // late tick from finding them gone.
            tmDraw.Enabled = false;
            tmMemory.Enabled = false;
            tmMonitor.Enabled = false;
            if (dgvDebugSendData != null)
            {
                dgvDebugSendData.Dispose();
                dgvDebugSendData = null;
            }
            if (dgvColorTable != null)
            {
                dgvColorTable.Dispose();
                dgvColorTable = null;
            }
            if (dgvFileList != null)
            {
                dgvFileList.Dispose();
                dgvFileList = null;
            }
            if (CLS_MONITOR != null)
            {
                CLS_MONITOR = null;
            }
            // The point data is dropped, so nothing may read m_cPointData after this event.
            m_cPointData = null;

            if (_cPython != null)
            {
                // The Python helper is disposed last, after the close check above has confirmed
                // its 3D window is no longer shown.
                _cPython.Dispose();
                _cPython = null;
            }
        }
        #endregion

        #region 起動時
        private void fmMain_Shown(object sender, EventArgs e)
        {
            // Both overlay panels start hidden when the form first appears.
            pnlAction_SetVisible(false);
            pnlAtention_SetVisible(false);
        }
        #endregion
        #region 処理メッセージ出力
        /// <summary>
        /// 処理メッセージ出力
        /// </summary>
        private void pnlAction_SetVisible(bool bVisible, string sMessage = "")
        {
            // An empty message falls back to "Drawing ...". The label is centred horizontally, so
            // with a panel 400 wide and a label 120 wide, Left becomes 140.
            string sMsg = "Drawing ...";
            if (sMessage.Length > 0)
            {
                sMsg = sMessage;
            }
            lblActionMessage.Text = sMsg;
            lblActionMessage.Left = (pnlAction.Width - lblActionMessage.Width) / 2;
            pnlAction.Visible = bVisible; //パネルを、表示する設定
            // DoEvents paints the panel at once, which matters because long synchronous work
            // usually follows.
            Application.DoEvents();
        }
        #endregion
        #region 注意メッセージ出力
        /// <summary>
        /// 注意メッセージ出力
        /// </summary>
        private void pnlAtention_SetVisible(bool bVisible, string sTitleMsg = "", string[] arrList = null)
        {
            // When _bNoShowAtention is set, the panel is left unchanged, including for calls that
            // would hide it.
            if(_bNoShowAtention)
            {
                return;
            }
            string sMsg = "AtentionMessage";
            if (!string.IsNullOrEmpty(sTitleMsg))
            {
                sMsg = sTitleMsg;
            }
            lblAtention.Text = sMsg;
            // データグリッドビュー初期化
            clsGuiUtil.dgv_Clear(dgvAtentionItem);
            if (arrList != null)
            {
                clsGuiUtil.BeginUpdate(dgvAtentionItem);

                for (int i = 0; i < arrList.Length; i++)
                {
                    // Row i lines up with arrList[i] only because dgv_Clear has just emptied the
                    // grid.
                    dgvAtentionItem.Rows.Add();
                    dgvAtentionItem.Rows[i].Cells[0].Value = arrList[i];
                }

                clsGuiUtil.EndUpdate(dgvAtentionItem);
            }
            // The close button is enabled only while the panel is shown.
            btnAtentionClose.Enabled = bVisible;
            pnlAtention.Visible = bVisible; //パネルを、表示する設定
            Application.DoEvents();
        }
        #endregion
        #region チャートクリックイベント
        private void chtPointPick_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks are ignored until point data exists, since chart points map to entries in it.
            if (m_cPointData.arrData.Length == 0)
            {
                return;
            }
            chtPointPick.Focus();
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // Only a left click that lands on a data point selects anything. PointIndex is
                    // used directly as a row index in dgvFileList, so chart points and list rows
                    // must share the same order.
                    HitTestResult cHt = chtPointPick.HitTest(e.X, e.Y);
                    if (cHt.ChartElementType == ChartElementType.DataPoint)
                    {
                        m_iSelectIndex = cHt.PointIndex;
                        clsGuiUtil.dgv_ClearSelection(dgvFileList);
                        // Clearing the selection first makes sure only the clicked file's row
                        // stays selected.
                        dgvFileList.Rows[m_iSelectIndex].Selected = true;
                        m_bSelectPlotOn = true;
                        SelectIndexControl(m_iSelectIndex);
                    }
                }catch(Exception ex)
                {
                    clsCommonUtil.showMsg("Err chtExcerpt_MouseClick: " + ex.Message, 0);
                }
            }
        }
        #endregion
        #region フォームのキーダウンイベント
        /// <summary>
        /// 確認画面でAlt+Ctrl+dが押されてたらDebug画面を表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvFileList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Alt+Ctrl+D switches debug mode on once; this handler has no path that turns it off.
            if ((ModifierKeys & Keys.Alt) == Keys.Alt && (ModifierKeys & Keys.Control) == Keys.Control && (e.KeyData & Keys.D) == Keys.D)
            {
                if (!m_bDebug)
                {
                    m_bDebug = true;
                    SetControlDebug();
                    txtLog_SetLog("DebugMode --> True");
                }
            }
        }
        #endregion
        #region メイン画面左リスト＆送信情報表示データグリッド表示処理
        /// <summary>
        /// デバッグ送信データ画面左リストデータグリッド表示処理
        /// </summary>
        /// <param name="arrFile"></param>
        private void dgvDebugSendData_SetAll(string[] arrFile)
        {
            clsGuiUtil.BeginUpdate(dgvDebugSendData);
            // データグリッドビュー初期化
            clsGuiUtil.dgv_Clear(dgvDebugSendData);

            for (int i = 0; i < arrFile.Length; i++)
            {
                dgvDebugSendData.Rows.Add();
                // Rows.Count is read after the row is added, so the first row shows "0001" and the
                // second "0002".
                dgvDebugSendData.Rows[i].Cells[0].Value = string.Format("{0:0000}", dgvDebugSendData.Rows.Count);
                dgvDebugSendData.Rows[i].Cells[1].Value = arrFile[i];
            }
            // コントロールCtrlが押されている場合でも、セルの選択がすべての解除できるように、直接プロパティを指定
            clsGuiUtil.dgv_ClearSelection(dgvDebugSendData);

            clsGuiUtil.EndUpdate(dgvDebugSendData);
        }
        #endregion
        #region 表示色のデータグリッド表示処理
        /// <summary>
        /// 表示色の設定
        /// </summary>
        private void dgvColorTable_SetAll()
        {

            clsGuiUtil.BeginUpdate(dgvColorTable);
            // データグリッドビュー初期化
            clsGuiUtil.dgv_Clear(dgvColorTable);
            // Each row shows a colour swatch bitmap followed by the R, G and B values as text.
            if (CLS_COLORTABLE.ColorCount > 0)
            {
                for (int i = 0; i < CLS_COLORTABLE.ColorCount; i++)
                {
                    dgvColorTable.Rows.Add();
                    clsColorInfo clsInfo = CLS_COLORTABLE.getColorInfo(i);
                    dgvColorTable.Rows[i].Cells[0].Value = GetSampleBmp(i);
                    dgvColorTable.Rows[i].Cells[1].Value = clsInfo.R.ToString();
                    dgvColorTable.Rows[i].Cells[2].Value = clsInfo.G.ToString();
                    dgvColorTable.Rows[i].Cells[3].Value = clsInfo.B.ToString();
                }
                // コントロールCtrlが押されている場合でも、セルの選択がすべての解除できるように、直接プロパティを指定
                clsGuiUtil.dgv_ClearSelection(dgvColorTable);
            }
            clsGuiUtil.EndUpdate(dgvColorTable);
        }
        #endregion
        #region ファイルデータグリッド表示処理
        /// <summary>
        /// ファイルデータグリッド表示処理
        /// </summary>
        private void dgvFileList_SetAll()
        {

            clsGuiUtil.BeginUpdate(dgvFileList);
            // データグリッドビュー初期化
            clsGuiUtil.dgv_Clear(dgvFileList);
            // The first column shows the plot entry Id as four digits, for example Id 7 gives
            // "0007".
            if (_cThread.PlotDatas.Length > 0)
            {
                for (int i = 0; i < _cThread.PlotDatas.Length; i++)
                {
                    dgvFileList.Rows.Add();
                    dgvFileList.Rows[i].Cells[0].Value = string.Format("{0:0000}", _cThread.PlotDatas[i].Id);
                    dgvFileList.Rows[i].Cells[1].Value = _cThread.PlotDatas[i].FileName;
                }
                clsGuiUtil.lblFileNum_SetText(lblFileNum, dgvFileList, dgvFileList.Rows.Count);
            }
            clsGuiUtil.EndUpdate(dgvFileList);
            // Selection is cleared after EndUpdate so that no row is left selected once the list
            // is refilled.
            clsGuiUtil.dgv_ClearSelection(dgvFileList);
        }
        #endregion

        #region ドラッグ＆ドロップイベント
        /// <summary>
        /// ドラッグ＆ドロップイベント
        /// （ドラッグエンターイベント）
        /// </summary>
        private void dgv_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag is accepted here, and the DragDrop handlers decide what to keep.
            e.Effect = DragDropEffects.All;
        }
        /// <summary>
        /// ドラッグ＆ドロップイベント
        /// （リストイベント）
        /// </summary>
        private void dgvFileList_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ファイルドロップ時
                string[] dragFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false); // 配列でドラッグされたアイテムを取得
                // All dropped paths go to SetFileList unfiltered.
                SetFileList(dragFiles);
            }
        }
        /// <summary>
        /// ドラッグ＆ドロップイベント
        /// （デバッグ用送信イベント）
        /// </summary>
        private void dgvDebugSendData_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ファイルドロップ時
                string[] dragFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false); // 配列でドラッグされたアイテムを取得

                List<string> cWk = new List<string>();
                for (int i = 0; i < dragFiles.Length; i++)
                {
                    // Only paths whose extension equals ".dat" exactly are kept for the debug
                    // list.
                    if (clsCommonUtil.getFileExtension(dragFiles[i]).Equals(".dat"))
                    {
                        cWk.Add(dragFiles[i]);
                    }
                }
                // 一回リストにとり、ソートしてから格納。
                List<string> cWk2 = new List<string>();
                string sSortErrMsg = "";
                // If sorting fails, its message is shown and the debug grid is left unchanged.
                if(!clsCommonUtil.sortList(cWk.ToArray(), ref cWk2, ref sSortErrMsg))
                {
                    clsCommonUtil.showMsg(sSortErrMsg, 0);
                    return;
                }

                dgvDebugSendData_SetAll(cWk2.ToArray());
                clsGuiUtil.lblFileNum_SetText(lblDebugFileNum, cWk2.Count);
            }
        }
        #endregion
        #region リスト矩形クリック時処理
        /// <summary>
        /// ファイル一覧のクリック時の処理
        /// </summary>
        private void dgvFileList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // 行が変わったときだけ切り替わるように設定
            Console.WriteLine("--> dgvFileList_CellContentClick Index: " + e.RowIndex + " RowEnter: " + m_bRowEnter);
            // RowEnter sets m_bRowEnter so the click that follows on a new row does not toggle a
            // second time; the flag is reset below. A click on the row already entered finds the
            // flag false and toggles the highlight when it is the selected row, or turns it on for
            // any other row.
            if (!m_bRowEnter)
            {
                if (m_iSelectIndex == e.RowIndex)
                {
                    m_bSelectPlotOn = !m_bSelectPlotOn;
                }
                else
                {
                    m_bSelectPlotOn = true;
                }
                if (m_cPointData.arrData.Length > 0)
                {
                    SelectIndexControl(m_iSelectIndex);
                }
            }
            m_bRowEnter = false;
        }

        private void dgvFileList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            Console.WriteLine("--> dgvFileList_RowEnter Index: " + e.RowIndex);
            if (_cThread.PlotDatas.Length > 0)
            {
                clsGuiUtil.BeginUpdate(dgvFileList);
                int iNowIndex = e.RowIndex;
                m_iSelectIndex = iNowIndex;
                // Entering the row held in m_iSelectBefIndex toggles the highlight, and any other
                // row turns it on.
                if (m_iSelectIndex == m_iSelectBefIndex)
                {
                    m_bSelectPlotOn = !m_bSelectPlotOn;
                }
                else
                {
                    m_bSelectPlotOn = true;
                }
                if (m_cPointData.arrData.Length > 0)
                {
                    SelectIndexControl(m_iSelectIndex);
                }
                // Marks that this row change has already been handled, so the CellContentClick
                // that follows skips its own toggle.
                m_bRowEnter = true; // クリック時の処理をスキップさせる
                clsGuiUtil.EndUpdate(dgvFileList);
            }
        }
        #endregion
        #region 時間迄の秒カウンター処理
        #region 時間迄の秒カウンター処理
        /// <summary>
        /// 時間迄の秒カウンター処理
        /// </summary>
        private void lblDrawCount_Set(int iCount, bool bDef = false)
        {
            // With bDef set, the default text is shown instead of a count.
            string sWork = DEF_STR;
            if (!bDef)
            {
                // 間隔-カウントーにすることで
                // カウントが０になるとき１秒
                // 1秒になるとき0秒
                // ということを表現できる。
                sWork = ((double)m_iDrawInterval - iCount).ToString(clsCommonUtil.getFormatToString(0));
            }
            lblDrawCount.Text = sWork;
            // Refreshing the chart panel repaints it at once so the countdown updates on every
            // tick.
            pnlChart.Refresh();
        }
        #endregion


        #endregion
        #endregion
    }
}
