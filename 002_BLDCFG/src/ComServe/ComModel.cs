/*
 * Serial link to the motor board. Call GetSerialPort to fill PortList, choose Port, then Open.
 * Send writes raw bytes only while the port is open, and Close detaches the receive handler.
 * Received bytes are grouped into bursts: a burst is appended to DataReceiveInfo as hex and passed
 * to ReceivedData. As SerialPort raises DataReceived on a worker thread, the handlers and property
 * notifications also run there.
 */
using BLDC_CTRL2.Common;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace BLDC_FG.ComServe
{
    /// <summary>
    /// 串口通讯：打开、关闭、发送，以及按帧接收。一段连续到达的字节为一帧。
    /// </summary>
    public class ComModel : NotifyBase
    {
        private readonly ComPort comPort = new ComPort();
        private List<string> portList = new List<string>();
        private string port;
        private string sendData;
        private string dataReceiveInfo = string.Empty;

        public event UpdateDataHandler ReceivedData;

        public SerialPort SerialPort { get; private set; }

        /// <summary>
        /// Set when a frame from the board (starting AA 55) arrives; the probe clears it first.
        /// </summary>
        public bool IsConnect { get; set; }

        public bool IsOpen
        {
            get { return SerialPort != null && SerialPort.IsOpen; }
        }

        public List<string> PortList
        {
            get { return portList; }
            set
            {
                portList = value;
                this.DoNotify("PortList");
            }
        }

        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                this.DoNotify("Port");
            }
        }

        public string SendData
        {
            get { return sendData; }
            set
            {
                sendData = value;
                this.DoNotify("SendData");
            }
        }

        public string DataReceiveInfo
        {
            get { return dataReceiveInfo; }
            set
            {
                dataReceiveInfo = value;
                this.DoNotify("DataReceiveInfo");
            }
        }

        public void GetSerialPort()
        {
            PortList = SerialPort.GetPortNames().ToList();
        }

        public bool Open()
        {
            try
            {
                // Each Open builds a new SerialPort with ComPort's settings. If Port is null or
                // opening fails, false is returned and IsOpen stays false.
                SerialPort = new SerialPort(Port, comPort.BaudRate, comPort.Parity, comPort.DataBits, comPort.StopBits);
                SerialPort.DataReceived += SerialPort_DataReceived;
                SerialPort.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True once the port is closed, or was never open.
        /// </summary>
        public bool Close()
        {
            try
            {
                if (IsOpen)
                {
                    // Detaching before closing stops any further burst from reaching ReceivedData
                    // through this port.
                    SerialPort.DataReceived -= SerialPort_DataReceived;
                    SerialPort.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Send(byte[] data)
        {
            try
            {
                // A closed or never-opened port returns false at once rather than throwing.
                if (!IsOpen)
                    return false;
                SerialPort.Write(data, 0, data.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var sp = (SerialPort)sender;
            try
            {
                //等待一帧收完：字节不再增加为止
                int count;
                // Polls every 10 ms until the count stops rising. For example, 4 bytes then 9 then
                // 9 ends the wait with 9 bytes. Bytes arriving within 10 ms of each other end up
                // in the same frame.
                do
                {
                    count = sp.BytesToRead;
                    Thread.Sleep(10);
                } while (sp.IsOpen && sp.BytesToRead > count);
                if (!sp.IsOpen || sp.BytesToRead == 0)
                    return;

                byte[] frame = new byte[sp.BytesToRead];
                sp.Read(frame, 0, frame.Length);
                if (frame.Length >= 2 && frame[0] == 0xAA && frame[1] == 0x55)
                    IsConnect = true;
                DataReceiveInfo += string.Join(" ", frame.Select(b => b.ToString("X2"))) + Environment.NewLine;
                ReceivedData?.Invoke(frame);
            }
            catch (Exception)
            {
                //串口已关闭
            }
        }
    }
}
