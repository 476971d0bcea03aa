using System.Collections.Generic;

namespace NorleTor
{
    /// <summary>
    /// Python (Worker.StartThread) から受け取る 1 order 分の結果 (Data[y, x])
    /// </summary>
    public struct stRecieveMainData
    {
        public int Id;
        public int Width;
        public int Height;
        public int Processed;
        public long[,] Data;

        public stRecieveMainData(int iId, int iWidth, int iHeight, int iProcessed, long[,] arrData)
        {
            Id = iId;
            Width = iWidth;
            Height = iHeight;
            Processed = iProcessed;
            Data = arrData;
        }
    }

    /// <summary>
    /// Python のワーカースレッドが結果を渡す先 (callback)。
    /// 結果はロックの下でキューへ積み、CancelOn でワーカーに中断を伝える。
    /// </summary>
    public class MainDataChecker
    {
        private Queue<stRecieveMainData> _Queue = null;
        private object _Lock = null;
        private bool _WorkerEnd = false;

        /// <summary>
        /// Python 側の並列数
        /// </summary>
        public int ParallelMax { get; private set; } = 1;
        /// <summary>
        /// 中断要求 (Python 側が参照する)
        /// </summary>
        public bool CancelOn { get; set; } = false;
        /// <summary>
        /// 中断要求の後に Python 側が終了した (通常終了では false のまま)
        /// </summary>
        public bool CallbackEnd
        {
            get { return _WorkerEnd && CancelOn; }
        }

        public MainDataChecker(Queue<stRecieveMainData> queue, object objLock, int iParallel)
        {
            _Queue = queue;
            _Lock = objLock;
            ParallelMax = iParallel;
        }

        /// <summary>
        /// 1 order 分の結果 (行優先の Width x Height 個の値) をキューへ積む
        /// </summary>
        public void AddData(int iId, int iWidth, int iHeight, int iProcessed, long[] arrFlat)
        {
            long[,] arrData = new long[iHeight, iWidth];
            for (int y = 0; y < iHeight; y++)
            {
                for (int x = 0; x < iWidth; x++)
                {
                    arrData[y, x] = arrFlat[y * iWidth + x];
                }
            }
            lock (_Lock)
            {
                _Queue.Enqueue(new stRecieveMainData(iId, iWidth, iHeight, iProcessed, arrData));
            }
        }

        /// <summary>
        /// Python のワーカースレッド終了通知
        /// </summary>
        public void SetEnd()
        {
            _WorkerEnd = true;
        }
    }
}
