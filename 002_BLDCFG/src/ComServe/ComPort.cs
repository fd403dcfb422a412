/*
 * Line settings that Open reads: 9600 baud, no parity, 8 data bits, one stop bit.
 */
using BLDC_CTRL2.Common;
using System.IO.Ports;

namespace BLDC_FG.ComServe
{
    /// <summary>
    /// 串口线路设置，与马达板一致：9600 8N1
    /// </summary>
    public class ComPort : NotifyBase
    {
        public int BaudRate { get; set; } = 9600;

        public Parity Parity { get; set; } = Parity.None;

        public int DataBits { get; set; } = 8;

        public StopBits StopBits { get; set; } = StopBits.One;
    }
}
