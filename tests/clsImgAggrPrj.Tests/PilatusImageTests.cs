/*
 * Round-trips small synthetic images through the tif and cbf writers and readers, and through
 * summing, averaging, copying and header handling. Each test uses its own temp folder, removed in
 * Dispose.
 */
using System;
using System.IO;
using System.Linq;
using clsImgAggrPrj;
using Xunit;

namespace clsImgAggrPrj.Tests
{
    public class PilatusImageTests : IDisposable
    {
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "imgaggr_" + Guid.NewGuid().ToString("N"));

        public PilatusImageTests() { Directory.CreateDirectory(_sDir); }
        public void Dispose() { Directory.Delete(_sDir, true); }

        /// <summary>
        /// Builds an h-row by w-column image whose values step by 10 from -5, so negative values
        /// test that the sign is kept.
        /// </summary>
        static double[][] Pixels(int w, int h)
        {
            double[][] arr = new double[h][];
            for (int y = 0; y < h; y++)
            {
                arr[y] = new double[w];
                for (int x = 0; x < w; x++)
                {
                    // For w = 5, pixel (0,0) is -5, pixel (0,1) is 5 and pixel (1,0) is 45.
                    arr[y][x] = 10 * (y * w + x) - 5;
                }
            }
            // The last pixel is set to 100000, which makes it the image maximum, checked later as
            // DataMax.
            arr[h - 1][w - 1] = 100000;
            return arr;
        }

        static clsPilatusTif NewTif(double[][] arr)
        {
            int w = arr[0].Length, h = arr.Length;
            // The size argument is computed from the 4096 and 4 passed later in this call, so
            // those values must change together. For 5 x 4 pixels it is 4176.
            return new clsPilatusTif(new[] { "src.tif" }, w, h, (ulong)(4096 + 4 * w * h), 0, 0, 4096, 4,
                "", emDataType.Int, emDataType.Int, arr, "");
        }

        [Fact]
        public void Tif_written_by_SetImgByteData_reads_back_the_same_pixels()
        {
            double[][] arr = Pixels(5, 4);
            string sFile = Path.Combine(_sDir, "a.tif");
            File.WriteAllBytes(sFile, NewTif(arr).SetImgByteData());

            clsPilatusTif cRead = new clsPilatusTif();
            Assert.True(cRead.SetImageFile(sFile), cRead.ErrMsg);
            Assert.Equal(5, cRead.Width);
            Assert.Equal(4, cRead.Height);
            Assert.Equal(arr, cRead.arrData);
            Assert.Equal(100000, cRead.DataMax);
        }

        [Fact]
        public void Cbf_written_by_SetImageDataBinary_reads_back_the_same_pixels()
        {
            double[][] arr = Pixels(5, 4);
            string sFile = Path.Combine(_sDir, "a.cbf");
            File.WriteAllBytes(sFile, new clsPilatusCbf(5, 4, 0, arr, "PILATUS test", "2026-12-13T10:00:00.000").SetImageDataBinary());

            clsPilatusCbf cRead = new clsPilatusCbf();
            Assert.True(cRead.SetImageFile(sFile), cRead.ErrMsg);
            Assert.Equal(5, cRead.Width);
            Assert.Equal(4, cRead.Height);
            Assert.Equal(arr, cRead.arrData);
            // The element count is the width times the height, 5 × 4 = 20.
            Assert.Equal(20L, cRead.HeaderData.BinaryNumElements);
        }

        [Fact]
        public void Sum_of_two_images_averaged_gives_the_original_pixels()
        {
            double[][] arr = Pixels(5, 4);
            string sFile = Path.Combine(_sDir, "a.tif");
            File.WriteAllBytes(sFile, NewTif(arr).SetImgByteData());
            clsPilatusTif cImg = new clsPilatusTif();
            Assert.True(cImg.SetImageFile(sFile));

            clsPilatusTif cSum = new clsPilatusTif();
            // Each sum adds the image and counts it, so FileCount reaches 2.
            Assert.True(cSum.SumImgData(cImg));
            Assert.True(cSum.SumImgData(cImg));
            Assert.Equal(2, cSum.FileCount);
            // Dividing by 2 turns the doubled sum back into the original values.
            cSum.AveImgData(2);
            Assert.Equal(arr, cSum.arrData);
        }

        [Fact]
        public void Copy_constructor_keeps_the_pixels_and_writes_them()
        {
            double[][] arr = Pixels(5, 4);
            clsPilatusTif cCopy = new clsPilatusTif(NewTif(arr));
            Assert.Equal(arr, cCopy.arrData);

            string sFile = Path.Combine(_sDir, "copy.tif");
            File.WriteAllBytes(sFile, cCopy.SetImgByteData());
            clsPilatusTif cRead = new clsPilatusTif();
            Assert.True(cRead.SetImageFile(sFile), cRead.ErrMsg);
            Assert.Equal(arr, cRead.arrData);
        }

        [Fact]
        public void Cbf_without_end_marker_reads_to_the_file_end()
        {
            double[][] arr = Pixels(5, 4);
            byte[] arrFile = new clsPilatusCbf(5, 4, 0, arr).SetImageDataBinary();
            // The cut is made at the last occurrence of the end marker, so the marker and
            // everything after it are dropped.
            int iEnd = System.Text.Encoding.ASCII.GetString(arrFile).LastIndexOf("--CIF-BINARY-FORMAT-SECTION----");
            string sFile = Path.Combine(_sDir, "cut.cbf");
            File.WriteAllBytes(sFile, arrFile.Take(iEnd).ToArray());

            clsPilatusCbf cRead = new clsPilatusCbf();
            Assert.True(cRead.SetImageFile(sFile), cRead.ErrMsg);
            Assert.Equal(arr, cRead.arrData);
        }

        [Fact]
        public void Cbf_header_written_back_keeps_the_Pilatus_fields()
        {
            string[] arrLine = { "###CBF: VERSION 1.5, CBFlib v0.7.8 - PILATUS detectors",
                "# Pixel_size 172e-6 m x 172e-6 m", "# Exposure_time 0.0950000 s",
                "# Exposure_period 0.1000000 s", "# N_excluded_pixels = 1163" };
            clsPilatusCbfHeader cHead = new clsPilatusCbfHeader();
            foreach (string s in arrLine) cHead.GetHeaderItem(s);

            clsPilatusCbfHeader cRead = new clsPilatusCbfHeader();
            // Trimming removes any carriage return left after splitting the written header on
            // newlines.
            foreach (string s in cHead.SetHeaderItem().Split('\n')) cRead.GetHeaderItem(s.Trim());
            Assert.Equal("VERSION 1.5, CBFlib v0.7.8 - PILATUS detectors", cRead.Version);
            Assert.Equal("172e-6 m x 172e-6 m", cRead.PxSize);
            Assert.Equal("0.0950000 s", cRead.ExposureTime);
            Assert.Equal("0.1000000 s", cRead.ExposurePeriod);
            Assert.Equal(1163, cRead.N_excudedPixels);
            // Every line was recognised, so nothing is left over for OtherInfo.
            Assert.Equal("", cRead.OtherInfo);
        }

        [Fact]
        public void Tif_output_model_goes_to_the_Model_tag_in_tag_order()
        {
            clsPilatusTif cTif = new clsPilatusTif(NewTif(Pixels(5, 4)));
            cTif.SetOutputModel("AzimuthalIntensityHistogram");
            string sFile = Path.Combine(_sDir, "model.tif");
            File.WriteAllBytes(sFile, cTif.SetImgByteData());

            clsPilatusTif cRead = new clsPilatusTif();
            Assert.True(cRead.SetImageFile(sFile), cRead.ErrMsg);
            int[] arrId = cRead.IFDInfoDatas.Select(d => d.stTag.iId).ToArray();
            // The tag ids must be in ascending order, which the TIFF format requires.
            Assert.Equal(arrId.OrderBy(i => i), arrId);
            // Tag 0x0110 is the standard TIFF Model tag.
            Assert.Equal("AzimuthalIntensityHistogram", cRead.IFDInfoDatas.Single(d => d.stTag.iId == 0x0110).sData);
        }
    }
}
