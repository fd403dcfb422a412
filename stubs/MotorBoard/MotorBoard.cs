// Stand-in for the motor board that BLDC_FG talks to (a device, not rebuilt): it keeps BLDC_FG's
// frames, answers the probe, follows the mode, key and duty frames, and while a mode is on reports a
// speed derived from the duty or the key gear. It turns no motor.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace MotorBoard
{
    public class Board
    {
        private const int ModeOff = 0, ModeKey = 1, ModePwm = 3;
        private readonly List<byte> buffer = new List<byte>();
        private int mode;
        private int duty;
        private int gear;

        /// <summary>
        /// Speed in rpm: duty in per mil times 10 in PWM mode, 3000 a gear in key mode.
        /// </summary>
        public int Speed
        {
            get { return mode == ModePwm ? duty * 10 : mode == ModeKey ? gear * 3000 : 0; }
        }

        public bool ModeOn
        {
            get { return mode != ModeOff; }
        }

        /// <summary>
        /// Takes received bytes and returns the frames to send back.
        /// </summary>
        public List<byte[]> Receive(byte[] data, int count)
        {
            var replies = new List<byte[]>();
            for (int i = 0; i < count; i++)
                buffer.Add(data[i]);

            while (buffer.Count >= 6)
            {
                if (buffer[0] != 0xAA || buffer[1] != 0x55)
                {
                    buffer.RemoveAt(0);
                    continue;
                }
                int length = FrameLength();
                if (buffer.Count < length)
                    break;
                byte sum = 0;
                for (int i = 0; i < length - 1; i++)
                    sum += buffer[i];
                if (sum != buffer[length - 1])
                {
                    //校验和错误：丢弃帧头后重新同步
                    buffer.RemoveAt(0);
                    continue;
                }
                byte[] frame = buffer.GetRange(0, length).ToArray();
                buffer.RemoveRange(0, length);
                if (Handle(frame))
                    replies.Add(Report());
            }
            return replies;
        }

        // AA 55 03 00 01 cs probe, AA 55 06 08 m cs mode, AA 55 06 01 k cs key,
        // AA 55 10 06 02 lo hi cs duty, AA 55 10 06 03 lo hi 03 cs timer duty.
        private int FrameLength()
        {
            if (buffer[2] == 0x10)
                return buffer[4] == 0x03 ? 9 : 8;
            return 6;
        }

        /// <returns>true when the frame asks for an answer</returns>
        private bool Handle(byte[] frame)
        {
            if (frame[2] == 0x03)
                return true;
            if (frame[2] == 0x06 && frame[3] == 0x08)
            {
                mode = frame[4];
                duty = 0;
                gear = 0;
            }
            else if (frame[2] == 0x06 && frame[3] == 0x01 && frame[4] == 0x01 && mode == ModeKey)
            {
                gear = (gear + 1) % 4;
            }
            else if (frame[2] == 0x10 && mode == ModePwm)
            {
                duty = frame[5] | (frame[6] << 8);
            }
            return false;
        }

        /// <summary>
        /// AA 55 03 00 01, the speed in bytes 5 to 8 little-endian, and the checksum.
        /// </summary>
        public byte[] Report()
        {
            int speed = Speed;
            byte[] frame = { 0xAA, 0x55, 0x03, 0x00, 0x01, (byte)speed, (byte)(speed >> 8), (byte)(speed >> 16), (byte)(speed >> 24), 0 };
            for (int i = 0; i < frame.Length - 1; i++)
                frame[9] += frame[i];
            return frame;
        }

        /// <summary>
        /// Serves the board on an open port until cancelled, reporting the speed every 100 ms while a
        /// mode is on.
        /// </summary>
        public void Run(SerialPort port, CancellationToken token)
        {
            port.ReadTimeout = 100;
            byte[] data = new byte[256];
            DateTime next = DateTime.Now;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    int count = port.Read(data, 0, data.Length);
                    foreach (byte[] reply in Receive(data, count))
                        port.Write(reply, 0, reply.Length);
                }
                catch (TimeoutException)
                {
                }
                if (ModeOn && DateTime.Now >= next)
                {
                    byte[] report = Report();
                    port.Write(report, 0, report.Length);
                    next = DateTime.Now.AddMilliseconds(100);
                }
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// MotorBoard PORT: the board on that serial port, 9600 8N1 as BLDC_FG's ComModel.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("MotorBoard PORT");
                return;
            }
            using (var port = new SerialPort(args[0], 9600, Parity.None, 8, StopBits.One))
            {
                port.Open();
                Console.WriteLine("Motor board on " + args[0] + "; Ctrl+C stops it.");
                new Board().Run(port, CancellationToken.None);
            }
        }
    }
}
