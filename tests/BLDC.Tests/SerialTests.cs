using BLDC_FG.ComServe;
using MotorBoard;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Xunit;

namespace BLDC.Tests
{
    public class SerialTests
    {
        /// <summary>
        /// A frame as BLDC_FG's MainViewModel builds it: the bytes, then their sum.
        /// </summary>
        private static byte[] Frame(params byte[] bytes)
        {
            byte[] frame = new byte[bytes.Length + 1];
            bytes.CopyTo(frame, 0);
            foreach (byte b in bytes)
                frame[bytes.Length] += b;
            return frame;
        }

        /// <summary>
        /// BLDC_FG's ComModel on one end of a pty pair and the motor board on the other: the probe
        /// marks the link connected, and after PWM mode and a duty frame the reported frames carry the
        /// speed that follows from that duty, in bytes 5 to 8 as Received_Data reads them.
        /// </summary>
        [Fact]
        public void ProbeConnectsAndDutyFrameBringsItsSpeed()
        {
            string folder = Path.Combine(Path.GetTempPath(), "bldc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string pcEnd = Path.Combine(folder, "pc"), boardEnd = Path.Combine(folder, "board");
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={pcEnd} pty,raw,echo=0,link={boardEnd}"));
            var cts = new CancellationTokenSource();
            var comModel = new ComModel();
            try
            {
                for (int i = 0; i < 50 && !(File.Exists(pcEnd) && File.Exists(boardEnd)); i++)
                    Thread.Sleep(100);
                Thread.Sleep(500); // socat sets its ends up after linking them

                var boardPort = new SerialPort(boardEnd, 9600, Parity.None, 8, StopBits.One);
                boardPort.Open();
                // The board blocks on its port: a thread of its own keeps the pool free for DataReceived.
                var board = new Thread(() => new Board().Run(boardPort, cts.Token));
                board.Start();

                comModel.Port = pcEnd;
                Assert.True(comModel.Open());
                var frames = new BlockingCollection<byte[]>();
                comModel.ReceivedData += frames.Add;

                comModel.IsConnect = false;
                comModel.Send(Frame(0xAA, 0x55, 0x03, 0x00, 0x01));
                // IsConnect is set just before the frame is logged: wait for the log.
                for (int i = 0; i < 100 && !comModel.DataReceiveInfo.Contains("AA 55 03 00 01"); i++)
                    Thread.Sleep(50);
                Assert.True(comModel.IsConnect);
                Assert.Contains("AA 55 03 00 01", comModel.DataReceiveInfo);

                // PWM mode, then a duty of 500 per mil.
                comModel.Send(Frame(0xAA, 0x55, 0x06, 0x08, 0x03));
                comModel.Send(Frame(0xAA, 0x55, 0x10, 0x06, 0x02, 0xF4, 0x01));
                int speed = -1;
                var deadline = DateTime.Now.AddSeconds(10);
                while (speed != 5000 && DateTime.Now < deadline)
                {
                    if (frames.TryTake(out byte[] data, 100))
                    {
                        Assert.True(data.Length >= 9);
                        speed = data[5] | data[6] << 8 | data[7] << 16 | data[8] << 24;
                    }
                }
                Assert.Equal(5000, speed);

                cts.Cancel();
                board.Join();
                boardPort.Close();
                Assert.True(comModel.Close());
                Assert.False(comModel.IsOpen);
            }
            finally
            {
                cts.Cancel();
                comModel.Close();
                socat.Kill();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A port that can't be opened leaves ComModel closed: Open fails, Send refuses, Close holds.
        /// </summary>
        [Fact]
        public void MissingPortLeavesComModelClosed()
        {
            var comModel = new ComModel() { Port = "/dev/no-such-port" };
            Assert.False(comModel.Open());
            Assert.False(comModel.IsOpen);
            Assert.False(comModel.Send(new byte[] { 0xAA }));
            Assert.True(comModel.Close());
        }
    }
}
