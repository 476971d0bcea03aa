/*
 * End-to-end tests of fmMain, built through Harness. Each test writes 64×64 test images, types in
 * the geometry and starts processing. It then checks the flagged pixels, labels, chart, drawn
 * bitmaps and the files the program writes. Dialogs are answered by queued steps set up before
 * each click. One test runs ParentStandIn.exe as a listening child process to receive what the
 * form sends.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;
using Xunit;

namespace AzimuthalIntensityHistogram.Tests
{
    public class JobTests : Harness
    {
        /// <summary>A .mask as funcSaveMaskData writes it: header, then one line of "x y" pairs per row.</summary>
        string WriteMask(params Point[] arrPoint)
        {
            // The file name is fixed, so a second call in one test overwrites it.
            string sFile = Path.Combine(_sDir, "in.mask");
            string[] arrLine = new string[64];
            for (int y = 0; y < 64; y++)
            {
                // One line per row y = 0..63, with tab-separated "x y" pairs; rows without points
                // stay empty.
                arrLine[y] = string.Join("\t", arrPoint.Where(p => p.Y == y).Select(p => p.X + " " + p.Y));
            }
            File.WriteAllLines(sFile, new[] { "# ImageFile=a.tif", "# Width=64", "# Height=64" }.Concat(arrLine));
            return sFile;
        }

        [Fact]
        public void start_flags_the_two_hot_pixels_in_gold()
        {
            NewForm();
            string sTif = WriteTif("a.tif");
            Enter(sTif);
            Start();

            // Ordering by Y puts HOT1 (y = 32) before HOT2 (y = 50).
            Assert.Equal(new[] { HOT1, HOT2 }, Flagged().OrderBy(p => p.Y));
            Assert.Equal(Color.Gold.ToArgb(), Shown(HOT1).ToArgb());
            // (10, 10) holds the ordinary value of 100, so it must not be gold.
            Assert.NotEqual(Color.Gold.ToArgb(), Shown(new Point(10, 10)).ToArgb());
            Assert.Equal(sTif, Ctl<Label>("lblFile").Text);
            Assert.Equal("W=64, H=64", Ctl<Label>("lblSize").Text);
            Assert.Equal(11, Ctl<DataGridView>("dgvColorTable").Rows.Count);
            Assert.True(Ctl<Button>("btnSet").Enabled);
        }

        [Fact]
        public void ring_browse_shows_the_ring_its_statistics_and_the_outlier_in_red()
        {
            NewForm();
            Enter(WriteTif("a.tif"));
            Start();
            // The trackbar and nudIndex are one-based, so ring i is shown at value i + 1.
            int iRing = RingOf(HOT1);
            int n = Get<clsImageCoordinate>("_cCoordinate").GetCoordinate(iRing).Length;

            // Setting Value raises ValueChanged, which updates the ring view checked below.
            Ctl<TrackBar>("tbIndex").Value = iRing + 1;

            Assert.Equal(iRing + 1, (int)Ctl<NumericUpDown>("nudIndex").Value);
            Assert.Equal("[50, 32]", Ctl<Label>("lblMaxPos").Text);
            Assert.Equal("1", Ctl<Label>("lblTargetNum").Text);
            Assert.Equal(n.ToString(), Ctl<Label>("lblEffectiveNum").Text);
            // Mean of one 10000 and n−1 values of 100. For n = 20 that is (1900 + 10000)/20 =
            // 595.000.
            Assert.Equal(((100.0 * (n - 1) + 10000) / n).ToString("0.000"), Ctl<Label>("lblAverage").Text);
            Series ser = Ctl<Chart>("chtHistogram").Series[0];
            Assert.Equal(n, ser.Points.Count);
            // Exactly one red point with value 10000, the hot pixel in this ring.
            Assert.Single(ser.Points.Where(p => p.Color == Color.Red && p.YValues[0] == 10000));
            // The ring is tinted over the image; a pixel outside it is not.
            Point pRing = Get<clsImageCoordinate>("_cCoordinate").GetCoordinate(iRing)[0];
            Bitmap bmpShown = Get<clsImageFunc>("_cPictImage").MainBitmap();
            // Shown draws layer 0 only, while MainBitmap includes the ring tint, so they differ on
            // a ring pixel.
            Assert.NotEqual(Shown(pRing), bmpShown.GetPixel(pRing.X, pRing.Y));
            Assert.Equal(Shown(new Point(32, 32)), bmpShown.GetPixel(32, 32));
            // The colour table and the whole ring chart lie in the window, above the status bar.
            foreach (Control c in new Control[] { Ctl<DataGridView>("dgvColorTable"), Ctl<Chart>("chtHistogram") })
            {
                // Converts the control's bounds into the form's client coordinates to compare them
                // with the form's size and the status bar.
                Rectangle r = _fm.RectangleToClient(c.RectangleToScreen(c.ClientRectangle));
                Assert.True(r.Right <= _fm.ClientSize.Width && r.Bottom <= Ctl<StatusStrip>("sttStatus").Top, c.Name + r);
            }
        }

        [Fact]
        public void set_reflags_with_a_new_significance_without_reloading()
        {
            NewForm();
            Enter(WriteTif("a.tif"));
            Start();
            // The instance is kept to prove below that Set reuses the loaded data.
            object cIntensity = Get<clsDataIntensity>("_cIntensity");

            Ctl<NumericUpDown>("nudSignificant").Value = 50;
            Click("btnSet_Click");

            Assert.Empty(Flagged());
            Assert.NotEqual(Color.Gold.ToArgb(), Shown(HOT1).ToArgb());
            // Same reference, so btnSet_Click did not reload the intensity data.
            Assert.Same(cIntensity, Get<clsDataIntensity>("_cIntensity"));
        }

        [Fact]
        public void output_mask_writes_the_file_and_the_update_excludes_its_pixels()
        {
            NewForm();
            string sTif = WriteTif("a.tif");
            Enter(sTif);
            Start();
            string sMask = Path.Combine(_sDir, "t.mask");

            // The steps answer the three dialogs in the order they appear.
            Answer(Yes, FileDialog(sMask, "Save"), Yes);   // "Save mask data?", the save dialog, "update to the latest information?"
            Click("tsmiOutput_Click");

            string[] arrLine = File.ReadAllLines(sMask);
            // CoordinateNum counts the two flagged pixels.
            Assert.Equal(new[] { "# ImageFile=" + sTif, "# Width=64", "# Height=64", "# DataThreshold=1.000", "# CoordinateNum=2" }, arrLine.Take(5));
            Assert.Equal(64, arrLine.Length - 5);
            Assert.Equal("50 32", arrLine[5 + 32]);
            Assert.Equal("20 50", arrLine[5 + 50]);
            // 64 rows minus the 2 holding a point leaves 62 empty rows.
            Assert.Equal(62, arrLine.Skip(5).Count(s => s.Length == 0));
            Assert.Equal(sMask, Ctl<TextBox>("txtMask").Text);
            // Answering Yes to the update leaves no pixel flagged.
            Assert.Empty(Flagged());
        }

        [Fact]
        public void apply_sends_the_mask_and_significance_to_the_parent()
        {
            string sProcess = "aih" + Guid.NewGuid().ToString("N");
            // The child is run from the test assembly's folder; its first output line must start
            // with "Listening" before the form is created.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "ParentStandIn.exe listen " + sProcess + " M")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(typeof(JobTests).Assembly.Location),
            };
            using (Process prcParent = Process.Start(psi))
            {
                try
                {
                    Assert.StartsWith("Listening", prcParent.StandardOutput.ReadLine());
                    // These arguments tie the form to the listening child by its process id and
                    // name.
                    NewForm("ParentPID=" + prcParent.Id, "Process=" + sProcess, "Marshal=M");
                    Enter(WriteTif("a.tif"));
                    Start();
                    string sMask = Path.Combine(_sDir, "t.mask");
                    // Answering No skips the update, so the pixels stay flagged.
                    Answer(Yes, FileDialog(sMask, "Save"), f => f.DialogResult = DialogResult.No);   // saved, no update
                    Click("tsmiOutput_Click");
                    Assert.True(Ctl<Button>("btnReflect").Enabled);

                    Answer(Yes, Ok);   // "reflect the mask file?", then the result
                    Click("btnReflect_Click");

                    Assert.Equal("It succeeded in reflecting the mask file.", _arrMsg.Last());
                    // ReadLine blocks until the child writes, so this waits for two lines.
                    string sReceived = prcParent.StandardOutput.ReadLine() + "\n" + prcParent.StandardOutput.ReadLine();
                    Assert.Contains("Point=3 Files=1", sReceived);
                    Assert.Contains(sMask, sReceived);
                }
                finally
                {
                    // In finally, so the child is killed even when an assertion fails.
                    prcParent.Kill();
                }
            }
        }

        [Fact]
        public void calibration_file_fills_the_geometry()
        {
            NewForm();
            string sCal = Path.Combine(_sDir, "a.cal");
            // Each geometry field has a distinct value, so a value written to the wrong control
            // fails the comparison.
            File.WriteAllText(sCal, "<?xml version=\"1.0\"?><config><wave_length>1.5</wave_length><distance>2000</distance>"
                + "<center><X>31.5</X><Y>33.25</Y></center><tilts_horizontal>0.5</tilts_horizontal><tilts_vertical>-0.25</tilts_vertical>"
                + "<pix_width>0.172</pix_width><pix_height>0.2</pix_height></config>");

            Answer(FileDialog(sCal, "Open"));
            // The sender tells the shared browse handler which file is being chosen.
            Call("btnFileBrowse_Click", Ctl<Button>("btnCalBrowse"), EventArgs.Empty);

            Assert.Equal(new decimal[] { 31.5M, 33.25M, 2000, 1.5M, 0.5M, -0.25M, 0.172M, 0.2M },
                new[] { "nudCenterX", "nudCenterY", "nudDistance", "nudWavelength", "nudHorizontal", "nudVertical", "nudPixWidth", "nudPixHeight" }
                .Select(s => Ctl<NumericUpDown>(s).Value));
        }

        [Fact]
        public void images_are_dropped_and_cleared_and_MaskFile_masks_the_pixels()
        {
            string sMask = WriteMask(HOT1, HOT2);
            // The path is quoted inside the argument.
            NewForm("MaskFile=\"" + sMask + "\"");
            Assert.Equal(sMask, Ctl<TextBox>("txtMask").Text);
            Click("btnMaskClear_Click");
            // After the clear, the mask is added back by dropping it on txtMask.
            Call("txtFile_DragDrop", Ctl<TextBox>("txtMask"), new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { sMask }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
            Assert.Equal(sMask, Ctl<TextBox>("txtMask").Text);
            string[] arrTif = { WriteTif("a.tif"), WriteTif("b.tif") };
            DataGridView dgv = Ctl<DataGridView>("dgvImage");

            // The files are dropped as b, a; the grid is expected to list a.tif first.
            Call("dgvImage_DragDrop", dgv, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { arrTif[1], arrTif[0] }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
            Assert.Equal(arrTif, dgv.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            Assert.Equal("2 files", Ctl<Label>("lblImageFileNum").Text);
            // Yes answers the confirmation to clear the list.
            Answer(Yes);
            Click("btnImageClear_Click");
            Assert.Equal(0, dgv.Rows.Count);

            Answer(FileDialog(arrTif[0], "Open"));
            Call("btnFileBrowse_Click", Ctl<Button>("btnImageBrowse"), EventArgs.Empty);
            Assert.Equal(arrTif[0], (string)dgv.Rows[0].Cells[0].Value);
            // No files are passed, so only the geometry is typed in and the browsed image is kept.
            Enter();
            Start();
            // The mask covers both hot pixels, so none are flagged.
            Assert.Empty(Flagged());
            Assert.Equal(sMask, Ctl<Label>("lblMask").Text);
            Assert.Equal("0", Ctl<Label>("lblTargetNum").Text);
        }

        [Fact]
        public void setting_saves_the_significance_and_it_is_used()
        {
            NewForm();
            // The settings file is written into this folder; the path is given with a trailing
            // separator.
            Set("_sCurrentPath", _sDir + Path.DirectorySeparatorChar);
            Answer(f =>
            {
                ((NumericUpDown)f.Controls.Find("nudSignificant", true)[0]).Value = 2.5M;
                // BeginInvoke runs the click after this step returns, inside the setting form's
                // message loop.
                f.BeginInvoke((Action)(() => ((Button)f.Controls.Find("btnSave", true)[0]).PerformClick()));
            }, Yes, Yes);   // "Save the input value?", "Close setting form?"

            Click("tsmiSetting_Click");

            Assert.Contains("<threshold>2.5</threshold>", File.ReadAllText(Path.Combine(_sDir, "az_config.xml")));
            Assert.Equal(2.5M, Ctl<NumericUpDown>("nudSignificant").Value);
            Enter(WriteTif("a.tif"));
            Start();
            // The saved significance is used when processing starts.
            Assert.Equal(2.5, Get<double>("_dSignificant"));
        }

        [Fact]
        public void view_zooms_pans_shows_the_pixel_value_about_and_close()
        {
            NewForm();
            Enter(WriteTif("a.tif"));
            Start();
            clsImageFunc cPict = Get<clsImageFunc>("_cPictImage");
            PictureBox pbx = Ctl<PictureBox>("pbxMain");
            int iScale = cPict.MainScale100;

            // A wheel delta of 120 is one notch, expected to zoom by 1.25; the ±1 allows for
            // rounding of the integer scale.
            Call("pbx_MouseWheel", pbx, new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120));
            Assert.InRange(cPict.MainScale100, iScale * 1.25 - 1, iScale * 1.25 + 1);
            Assert.Equal(cPict.MainScale100, (int)Ctl<NumericUpDown>("nudScale").Value);
            // Setting the scale box to 900 gives MainScale 9, as checked below.
            Ctl<NumericUpDown>("nudScale").Value = 900;
            Assert.Equal(900, cPict.MainScale100);

            Call("pbxMain_MouseDown", pbx, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            Call("pbxMain_MouseMove", pbx, new MouseEventArgs(MouseButtons.Left, 0, 110, 120, 0));
            Call("pbxMain_MouseUp", pbx, new MouseEventArgs(MouseButtons.Left, 1, 110, 120, 0));
            // A drag of (10, 20) followed by Home must reset the translation to 0, 0.
            Click("btnHome_Click");
            // Elements[4] and Elements[5] of a Matrix are its x and y offsets.
            Assert.Equal(new[] { 0f, 0f }, cPict.MainMatrix.Elements.Skip(4));
            Call("pbxMain_MouseDown", pbx, new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            Call("pbxMain_MouseMove", pbx, new MouseEventArgs(MouseButtons.Left, 0, 110, 120, 0));
            Call("pbxMain_MouseUp", pbx, new MouseEventArgs(MouseButtons.Left, 1, 110, 120, 0));
            // The same drag without Home leaves an offset of (10, 20) even at scale 9.
            Assert.Equal(new[] { 10f, 20f }, cPict.MainMatrix.Elements.Skip(4));
            Assert.InRange(cPict.MainScale, 8.99, 9.01);

            // The centre of HOT1 in image coordinates is mapped to screen coordinates through the
            // view matrix.
            PointF[] arrPos = { new PointF(50.5f, 32.5f) };
            cPict.MainMatrix.TransformPoints(arrPos);
            Call("pbxMain_MouseMove", pbx, new MouseEventArgs(MouseButtons.None, 0, (int)arrPos[0].X, (int)arrPos[0].Y, 0));
            Assert.Equal("[X=50, Y=32]", Ctl<Label>("lblActPos").Text);
            // The expected text includes a thousands separator.
            Assert.Equal("10,000.0", Ctl<Label>("lblDataIntensity").Text);

            Answer(Ok);
            Click("tsmiAbout_Click");
            // fmAbout has no msgbox_text field, so its type name is logged.
            Assert.Equal("fmAbout", _arrMsg.Last());

            // Closing asks for confirmation first, so Yes is queued before Close.
            Answer(Yes);   // "Close Azimuthal Intensity Histogram?"
            _fm.Close();
            Assert.True(_fm.IsDisposed || !_fm.Visible);
        }

        [Fact]
        public void working_mode_writes_the_summed_tif_and_the_dat_table()
        {
            NewForm("Debug=1");
            string sWork = Path.Combine(_sDir, "AihTmp") + Path.DirectorySeparatorChar;
            Set("_sWorkingPath", sWork);
            // b.tif has a base of 50, so ordinary pixels sum to 150 and hot pixels to 20000.
            string[] arrTif = { WriteTif("a.tif"), WriteTif("b.tif", 50) };
            Enter(arrTif);
            Start();

            clsPilatusTif cSum = new clsPilatusTif();
            // The loader's error message is shown if the summed file cannot be read.
            Assert.True(cSum.SetImageFile(Directory.GetFiles(sWork, "*_sum.tif").Single()), cSum.ErrMsg);
            Assert.Equal(150, cSum.arrData[10][10]);
            Assert.Equal(20000, cSum.arrData[HOT1.Y][HOT1.X]);
            string[] arrLine = File.ReadAllLines(Directory.GetFiles(sWork, "*_sum.dat").Single());
            Assert.Equal(new[] { "# File: 2 files", "# - " + arrTif[0], "# - " + arrTif[1], "# Width: 64", "# Height: 64" }, arrLine.Take(5));
            Assert.Equal(64, arrLine.Length - 5);
            // Row 32, column 50 of the tab-separated table is HOT1.
            Assert.Equal("20000", arrLine[5 + HOT1.Y].Split('\t')[HOT1.X]);
        }
    }
}
