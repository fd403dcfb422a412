namespace BLDC_CTRL2.Enums
{
    public enum ErrorCode
    {
        /// <summary>
        /// 无错误
        /// </summary>
        x0000,
        /// <summary>
        /// 覆盖同名工程
        /// </summary>
        x0001
    }
}
