/*
 * Lists the commands sent over the remote trace link. Members take consecutive values from None =
 * 0, so inserting or reordering members changes the integers the receiving side sees.
 */
namespace RemoteTrance
{
    #region リモートトレースコマンド
    /// <summary>
    /// リモートトレースで送るコマンド (int にして DataTrance に渡す)
    /// </summary>
    public enum emRemoteTraceCommand
    {
        None = 0,
        DirectEntry,
        END,
        UpdatePlotData,
        OutputData,
        StartMonitor,
        StopMonitor,
        Clear,
        NewDataPoint,
        FileReceived,
        ResetData,
        ResetDataPoint,
        ReceiveDataPoint,
        PointChanged,
        DelPointList,
        MonitorFile,
        CreateNewTrace,
        FILE_TRANCE,
    }
    #endregion
}
