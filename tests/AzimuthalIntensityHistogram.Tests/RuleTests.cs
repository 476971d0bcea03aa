/*
 * Tests single rules of the program. They cover rejection of a malformed mask file through the
 * form, the outlier count of clsHistogram, and the ring layout of clsImageCoordinate with and
 * without tilt. The last test checks that closing fmProgress cancels its background work and waits
 * for it to end.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AzimuthalIntensityHistogram.Tests
{
    public class RuleTests : Harness
    {
        [Fact]
        public void A_mask_file_that_is_not_a_mask_stops_the_start_with_its_message()
        {
            NewForm();
            string sBad = Path.Combine(_sDir, "bad.mask");
            // The second line has a comma instead of an "x y" pair.
            File.WriteAllText(sBad, "# Width=64\n50,32\n");
            Ctl<TextBox>("txtMask").Text = sBad;
            Enter(WriteTif("a.tif"));

            // Yes answers the start confirmation and Ok the error box, so the error text is
            // _arrMsg[1].
            Answer(Yes, Ok);
            Click("btnStart_Click");

            Assert.StartsWith("Error: The mask file is invalid. (line 2: \"50,32\")", _arrMsg[1]);
            // No coordinates are built, and Set stays disabled.
            Assert.Null(Get<clsImageCoordinate>("_cCoordinate"));
            Assert.False(Ctl<Button>("btnSet").Enabled);
        }

        [Fact]
        public void A_lone_outlier_exceeds_the_significance_only_when_its_ring_is_big_enough()
        {
            // One outlier among n values has |x-mu|/sigma = sqrt(n-1); the test is strict (>).
            clsHistogram cTen = new clsHistogram();
            cTen.SetData(Enumerable.Repeat(100.0, 9).Concat(new[] { 10000.0 }).ToArray());
            clsHistogram cEleven = new clsHistogram();
            cEleven.SetData(Enumerable.Repeat(100.0, 10).Concat(new[] { 10000.0 }).ToArray());
            clsHistogram cFlat = new clsHistogram();
            cFlat.SetData(Enumerable.Repeat(100.0, 50).ToArray());

            // Ten values give a statistic of sqrt(9) = 3, just under 3.0000001. Eleven give
            // sqrt(10) ≈ 3.162, above 3.
            Assert.Equal(0, cTen.GetCountTestStatistic(3.0000001));
            Assert.Equal(1, cEleven.GetCountTestStatistic(3));
            // Index 10 is the last value, the 10000 outlier, which has the largest statistic.
            Assert.Equal(10, cEleven.TestStatistic.ToList().IndexOf(cEleven.TestStatistic.Max()));
            // Constant data counts no outlier even at a threshold of 0.
            Assert.Equal(0, cFlat.GetCountTestStatistic(0));
        }

        [Fact]
        public void Rings_are_circles_on_an_untilted_detector_and_shift_with_the_tilt()
        {
            PointF pfCenter = new PointF(32, 32);
            // The distance, wavelength and pixel sizes match what Enter types in; only the fourth
            // argument differs between the two.
            clsImageCoordinate cFlat = new clsImageCoordinate(pfCenter, 100, 1, 0, 0, 0.172, 0.172, 0.5, 64, 64);
            clsImageCoordinate cTilt = new clsImageCoordinate(pfCenter, 100, 1, 30, 0, 0.172, 0.172, 0.5, 64, 64);
            // Each point is 10 pixels from the centre: four along the axes and (38, 40), where 6²
            // + 8² = 10².
            Point[] arrSame = { new Point(42, 32), new Point(22, 32), new Point(32, 42), new Point(32, 22), new Point(38, 40) };

            Assert.Single(arrSame.Select(p => Ring(cFlat, p)).Distinct());
            // The centre pixel falls in ring 0.
            Assert.Equal(0, Ring(cFlat, new Point(32, 32)));
            // With the tilt, points at the same pixel distance along different axes fall in
            // different rings, while the two vertical points mirror each other.
            Assert.NotEqual(Ring(cTilt, new Point(42, 32)), Ring(cTilt, new Point(32, 42)));
            Assert.Equal(Ring(cTilt, new Point(32, 42)), Ring(cTilt, new Point(32, 22)));
        }

        [Fact]
        public void Closing_the_progress_window_cancels_the_work_and_waits_for_its_end()
        {
            bool bEnded = false;
            NorleTor.fmProgress fmProg = new NorleTor.fmProgress("Processing by input condition", (s, e) =>
            {
                System.ComponentModel.BackgroundWorker bw = (System.ComponentModel.BackgroundWorker)s;
                // Polls for cancellation every 10 ms, for up to about 10 s.
                for (int i = 0; i < 1000 && !bw.CancellationPending; i++) System.Threading.Thread.Sleep(10);
                e.Cancel = bw.CancellationPending;
                // The extra 200 ms after cancelling shows that the dialog waits for the work to
                // end.
                System.Threading.Thread.Sleep(200);
                bEnded = true;
            });
            // Close is deferred until the window is shown.
            fmProg.Shown += (s, e) => fmProg.BeginInvoke((System.Action)fmProg.Close);   // the user closes the window

            // Cancel as the result, with bEnded set, shows the dialog returned only after the work
            // finished.
            Assert.Equal(DialogResult.Cancel, fmProg.ShowDialog());
            Assert.True(bEnded);
            fmProg.Dispose();
        }

        static int Ring(clsImageCoordinate cCoord, Point p)
        {
            // Single throws if the pixel is in no ring or in several.
            return Enumerable.Range(0, cCoord.Length).Single(i => cCoord.GetCoordinate(i).Contains(p));
        }
    }
}
