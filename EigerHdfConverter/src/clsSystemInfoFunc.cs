using System;

namespace NorleTor
{
    /// <summary>
    /// CPU 情報 (論理プロセッサ数)
    /// </summary>
    public struct stSystemInfo
    {
        public uint uiLogicalProcessorNum;
    }

    /// <summary>
    /// システム情報取得。.NET/Mono からは CPU ごとの内訳が取れないため、
    /// 全論理プロセッサを 1 つの CPU として返す。
    /// </summary>
    public class clsSystemInfoFunc
    {
        public int CpuNum { get; private set; } = 1;

        public stSystemInfo GetSystemInfo(int iCpu)
        {
            stSystemInfo stInfo = new stSystemInfo();
            stInfo.uiLogicalProcessorNum = (uint)Environment.ProcessorCount;
            return stInfo;
        }
    }
}
