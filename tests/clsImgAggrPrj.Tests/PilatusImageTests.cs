using System;
using System.IO;
using clsImgAggrPrj;
using Xunit;

namespace clsImgAggrPrj.Tests
{
    public class PilatusImageTests : IDisposable
    {
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "imgaggr_" + Guid.NewGuid().ToString("N"));

        public PilatusImageTests() { Directory.CreateDirectory(_sDir); }
        public void Dispose() { Directory.Delete(_sDir, true); }

        static double[][] Pixels(int w, int h)
        {
            double[][] arr = new double[h][];
            for (int y = 0; y < h; y++)
            {
                arr[y] = new double[w];
                for (int x = 0; x < w; x++)
                {
                    arr[y][x] = 10 * (y * w + x) - 5;
                }
            }
            arr[h - 1][w - 1] = 100000;
            return arr;
        }

        static clsPilatusTif NewTif(double[][] arr)
        {
            int w = arr[0].Length, h = arr.Length;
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
            Assert.True(cSum.SumImgData(cImg));
            Assert.True(cSum.SumImgData(cImg));
            Assert.Equal(2, cSum.FileCount);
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
    }
}
