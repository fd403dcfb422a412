namespace BLDC_FG.ComServe
{
    /// <summary>
    /// 收到一帧数据
    /// </summary>
    public delegate void UpdateDataHandler(byte[] data);
}
