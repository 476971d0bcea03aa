using System;
using System.Threading.Tasks;

namespace NorleTor
{
    /// <summary>
    /// Class for storing mask processing settings.
    /// </summary>
    public class clsMaskData : ICloneable
    {
        /// <summary>
        /// Stores parameter data for each mask.
        /// </summary>
        public int[][] m_arrMaskData;
		
        private int m_iWidth;
        private int m_iHeight;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iWidth">Width</param>
        /// <param name="iHeight">Height</param>
        /// <param name="arrData">Array of mask data</param>
        public clsMaskData(int iWidth = 0, int iHeight = 0, int[][] arrData = null)
        {
            m_iWidth = iWidth;
            m_iHeight = iHeight;

            // The array is indexed [y][x], with one row per unit of height. A zero height gives an
            // empty outer array.
            m_arrMaskData = new int[iHeight][];
            for (int i = 0; i < iHeight; i++)
            {
                m_arrMaskData[i] = new int[iWidth];	// Initialize mask data to "0".
            }

            // Mask data passed as an argument are copied.
            if (arrData != null)
            {
                // When arrData has the same number of rows, each zero row above is replaced by a
                // copy of the source row. With any other row count nothing is copied and the zero
                // rows stay.
                CopyMaskData(arrData);
            }
        }
		
        /// <summary>
        /// Copy the mask data.
        /// </summary>
        /// <returns>Copy of mask data.</returns>
        public clsMaskData Clone()
        {
            clsMaskData retVal = new clsMaskData();
            retVal.m_iWidth = this.m_iWidth;
            retVal.m_iHeight = this.m_iHeight;
            retVal.m_arrMaskData = new int[m_iHeight][];

            // Initialize mask data to "0".
            for (int i = 0; i < m_iHeight; i++)
            {
                retVal.m_arrMaskData[i] = new int[m_iWidth];
            }

            // The rows made above are replaced by copies, so the clone shares no row array with
            // this instance.
            retVal.CopyMaskData(this.m_arrMaskData);

            return retVal;
        }

        /// <summary>
        /// Copy the mask data.
        /// </summary>
        /// <returns>Copy of mask data.</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
		
        /// <summary>
        /// Set the mask data.
        /// </summary>
        /// <param name="arrData">Array of mask data.</param>
        /// <returns>Whether the operation succeeded or not.</returns>
        public bool CopyMaskData(int[][] arrData)
        {
            bool retVal = false;

            // Only arrays with the same length can be copied.
            if (m_arrMaskData.Length == arrData.Length)
            {
                // Only the outer length is compared. Each row takes the length of its source row,
                // not m_iWidth. Every iteration writes its own index, so parallel rows never share
                // a target.
                Parallel.For(0, arrData.Length, (y) =>
                {
                    // 配列を複製
                    m_arrMaskData[y] = new int[arrData[y].Length];
                    Array.Copy(arrData[y], m_arrMaskData[y], arrData[y].Length);
                });

                retVal = true;
            }

            return retVal;
        }
    }
}
