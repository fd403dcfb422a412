/*
 * Drives a window for a serial-port motor controller. WPF commands build short byte frames and
 * pass them to ComModel.Send, while ComModel's ReceivedData event feeds speed samples into an
 * OxyPlot stair-step chart. A link is found by opening each listed port in turn and sending a
 * handshake until ComModel.IsConnect turns true. The strings ComState, KeyState and PwmState serve
 * as both button captions and state flags, and most commands do nothing unless ComState is
 * "Disconnect", meaning a link is up. Every outgoing frame ends with a byte holding the 8-bit sum
 * of all earlier bytes.
 */
using BLDC_CTRL2.Common;
using BLDC_FG.ComServe;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BLDC_FG
{
    public class MainViewModel: NotifyBase
    {
        /// <summary>
        /// Chart parts are kept as fields so the commands and Received_Data can reset axes and
        /// append points; they stay null until InitialPlotView creates them.
        /// </summary>
        private OxyPlot.Axes.DateTimeAxis xAxis;
        private OxyPlot.Axes.LinearAxis yAxis;
        private StairStepSeries lineSeries;

        /// <summary>
        /// Only configured and started at the end of the constructor, after ComModel exists,
        /// because Timer_Tick reads ComModel.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Other methods compare these exact strings, so changing a caption text also changes
        /// behaviour.
        /// </summary>
        private string comState = "Connect";
        private string pwmState = "Start";
        private string keyState = "Start";

        private int pwmDuty;
        private int motorSpeed;
        private double minScale;
        private double minValue;
        /// <summary>
        /// These defaults match the 0 to 100000 y-axis range set in InitialPlotView, so the scale
        /// fields and the chart agree before any reset.
        /// </summary>
        private double maxScale = 100000.0;
        private double maxValue = 100000.0;
        private CtrlMode selectMode;
        private ComPort comPort;
        private ComModel comModel;
        private PlotModel chartModel;
        private int receivedFrames;

        public MainViewModel()
        {
            MinScale = 0.0;
            MaxScale = 100000.0;

            ComPort = new ComPort();
            ComModel = new ComModel();
            // Subscribing here, before any port is opened, routes every frame ComModel reports to
            // Received_Data from the first connection on.
            ComModel.ReceivedData += new UpdateDataHandler(Received_Data);

            //清空发送数据命令
            ClearSendDatas = new CommandBase();
            ClearSendDatas.DoExecute = new Action<object>(ClearSend);
            // Every command's CanExecute returns true, so buttons stay enabled; the Execute
            // handlers check ComState and the mode state themselves and return early instead.
            ClearSendDatas.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //清空接收数据命令
            ClearReceiveDatas = new CommandBase();
            ClearReceiveDatas.DoExecute = new Action<object>(ClearReceive);
            ClearReceiveDatas.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //发送数据命令
            SendDataCommand = new CommandBase();
            SendDataCommand.DoExecute = new Action<object>(SendDataFunction);
            SendDataCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //打开串口命令
            OpenComCommand = new CommandBase();
            OpenComCommand.DoExecute = new Action<object>(OpenComFunction);
            OpenComCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //刷新串口列表命令
            RefreshComCommand = new CommandBase();
            RefreshComCommand.DoExecute = new Action<object>(RefreshComFunction);
            RefreshComCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //自动跟踪命令
            ScrollAutoCommand = new CommandBase();
            ScrollAutoCommand.DoExecute = new Action<object>(ScrollAutoFunction);
            ScrollAutoCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //按键开关命令
            KeyDownCommand = new CommandBase();
            KeyDownCommand.DoExecute = new Action<object>(KeyDownFunction);
            KeyDownCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //按键开关命令
            KeyUpCommand = new CommandBase();
            KeyUpCommand.DoExecute = new Action<object>(KeyUpFunction);
            KeyUpCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //按键宽调命令
            KeyConnectCommand = new CommandBase();
            KeyConnectCommand.DoExecute = new Action<object>(KeyConnectFunction);
            KeyConnectCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //PWM宽调命令
            PwmConnectCommand = new CommandBase();
            PwmConnectCommand.DoExecute = new Action<object>(PwmConnectFunction);
            PwmConnectCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //PWM占空比命令
            PwmDutyCommand = new CommandBase();
            PwmDutyCommand.DoExecute = new Action<object>(PwmDutyFunction);
            PwmDutyCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //重置刻度命令
            ResetScaleCommand = new CommandBase();
            ResetScaleCommand.DoExecute = new Action<object>(ResetScaleFunction);
            ResetScaleCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });
            //控制模式命令
            UserCtrlCommand = new CommandBase();
            UserCtrlCommand.DoExecute = new Action<object>(UserCtrlFunction);
            UserCtrlCommand.DoCanExecute = new Func<object, bool>((object o) =>
            {
                return true;
            });

            // The plot model must exist before InitialPlotView, which adds the series and axes to
            // it.
            ChartModel = new PlotModel();
            InitialPlotView();

            //定时器每100ms触发一次
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // This runs whenever the port is open, regardless of ComState, PwmState or SelectMode,
            // so the current duty goes out every 100 ms even without PwmDutyCommand.
            if (ComModel.SerialPort != null && ComModel.SerialPort.IsOpen)
            {
                byte[] buffer = new byte[9];
                buffer[0] = 170;
                buffer[1] = 85;
                buffer[2] = 16;
                buffer[3] = 6;
                buffer[4] = 3;
                // Duty goes out low byte first: PwmDuty 1000 (0x03E8) gives 0xE8 then 0x03;
                // anything above 65535 loses its upper bits.
                buffer[5] = (byte)(PwmDuty & 0xFF);
                buffer[6] = (byte)((PwmDuty & 0xFF00) >> 8);
                buffer[7] = 3;
                // buffer[8] starts at 0 and byte addition wraps modulo 256, so it ends up as the
                // low byte of the sum of bytes 0 to 7.
                for (int i = 0; i < buffer.Length - 1; i++)
                {
                    buffer[8] += buffer[i];
                }
                ComModel.Send(buffer);
            }
        }

        #region//属性
        /// <summary>
        /// 通讯状态
        /// </summary>
        public string ComState
        {
            get { return comState; }
            set
            {
                // Setters raise the change notification on every assignment, even when the value
                // is unchanged.
                comState = value;
                this.DoNotify("ComState");
            }
        }
        /// <summary>
        /// PWM状态
        /// </summary>
        public string PwmState
        {
            get { return pwmState; }
            set
            {
                pwmState = value;
                this.DoNotify("PwmState");
            }
        }

        /// <summary>
        /// 按键状态
        /// </summary>
        public string KeyState
        {
            get { return keyState; }
            set
            {
                keyState = value;
                this.DoNotify("KeyState");
            }
        }

        /// <summary>
        /// 通讯端口
        /// </summary>
        public ComPort ComPort
        {
            get { return comPort; }
            set
            {
                comPort = value;
                this.DoNotify("ComPort");
            }
        }
        /// <summary>
        /// 通讯模式
        /// </summary>
        public ComModel ComModel
        {
            get { return comModel; }
            set
            {
                comModel = value;
                this.DoNotify("ComModel");
            }
        }
        /// <summary>
        /// 波形模型
        /// </summary>
        public PlotModel ChartModel
        {
            get { return chartModel; }
            set
            {
                chartModel = value;
                this.DoNotify("ChartModel");
            }
        }
        /// <summary>
        /// PWM占空比
        /// </summary>
        public int PwmDuty
        {
            get { return pwmDuty; }
            set
            {
                // No range check here; PwmDuty is clipped only by the 16-bit packing in Timer_Tick
                // and PwmDutyFunction.
                pwmDuty = value;
                this.DoNotify("PwmDuty");
            }
        }
        /// <summary>
        /// 电机转速
        /// </summary>
        public int MotorSpeed
        {
            get { return motorSpeed; }
            set
            {
                motorSpeed = value;
                this.DoNotify("MotorSpeed");
            }
        }
        /// <summary>
        /// 最小刻度
        /// </summary>
        public double MinScale
        {
            get { return minScale; }
            set
            {
                minScale = value;
                this.DoNotify("MinScale");
            }
        }
        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue
        {
            // MinValue and MaxValue hold user input only; the chart changes only when
            // ResetScaleFunction copies them into MinScale, MaxScale and the y-axis.
            get { return minValue; }
            set
            {
                minValue = value;
                this.DoNotify("MinValue");
            }
        }
        /// <summary>
        /// 最大刻度
        /// </summary>
        public double MaxScale
        {
            get { return maxScale; }
            set
            {
                maxScale = value;
                this.DoNotify("MaxScale");
            }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                this.DoNotify("MaxValue");
            }
        }
        /// <summary>
        /// 模式选择
        /// </summary>
        public CtrlMode SelectMode
        {
            get { return selectMode; }
            set
            {
                // Setting SelectMode sends nothing by itself; UserCtrlFunction is what stops the
                // mode that is not selected.
                selectMode = value;
                this.DoNotify("SelectMode");
            }
        }
        #endregion

        #region//窗口初始化
        /// <summary>
        /// 初始化绘图
        /// </summary>
        private void InitialPlotView()
        {
            //绘制曲线
            lineSeries = new StairStepSeries()
            {
                Title = "Series 1",
                MarkerType = MarkerType.None,
                LineStyle = LineStyle.Solid, 
                Color = OxyColor.Parse("#3F9A23"),
                StrokeThickness = 2.0,
                TrackerFormatString = "时间：{2:0.##}\n温度：{4:0.##}",
                CanTrackerInterpolatePoints = false
            };
            //坐标轴属性
            yAxis = new LinearAxis()
            {
                Position = AxisPosition.Left,
                Title = "转速（RPM）",
                Minimum = 0.0,
                Maximum = 100000.0,
                AbsoluteMinimum = 0.0,
                AxislineStyle = LineStyle.Solid,
                AxislineColor = OxyColor.Parse("#9C9C9C"),
                AxislineThickness = 2.0,
                IsZoomEnabled = true,
                IsPanEnabled = true,
                TickStyle = TickStyle.Inside,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.Parse("#DCDCDC")
            };

            xAxis = new DateTimeAxis()
            {
                Position = AxisPosition.Bottom,
                StringFormat ="HH:mm:ss",
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.Parse("#DCDCDC")
            };
            lineSeries.InterpolationAlgorithm = OxyPlot.InterpolationAlgorithms.CanonicalSpline;
            // With no axis keys set, OxyPlot uses the model's default horizontal and vertical
            // axes, so after an update lineSeries.XAxis resolves to xAxis.
            ChartModel.Series.Add(lineSeries);
            ChartModel.Axes.Add(yAxis);
            ChartModel.Axes.Add(xAxis);
        }
        #endregion

        #region//功能函数
        /// <summary>
        /// 清空发送数据
        /// </summary>
        public CommandBase ClearSendDatas { get; set; }

        private void ClearSend(object parameter)
        {
            // Only empties the text SendDataFunction parses; nothing is sent.
            ComModel.SendData = string.Empty;
        }

        /// <summary>
        /// 清空接收数据
        /// </summary>
        public CommandBase ClearReceiveDatas { get; set; }

        private void ClearReceive(object parameter)
        {
            // Only clears the receive text; the points already in lineSeries stay on the chart.
            ComModel.DataReceiveInfo = string.Empty;
        }

        /// <summary>
        /// 打开通讯
        /// </summary>
        public CommandBase OpenComCommand { get; set; }

        /// <summary>
        /// Toggles the link. From "Connect" it probes ports; from any other state it stops the
        /// active mode and closes the port. Because this is async void, a second click during
        /// probing sees ". . ." and takes the closing branch.
        /// </summary>
        private async void OpenComFunction(object parameter)
        {
            if (ComState == "Connect")
            {
                //获取可用串口列表
                ComModel.GetSerialPort();
                if (ComModel.PortList.Count > 0)
                {
                    //通讯状态
                    ComState = ". . .";
                    for (int i = 0; i < ComModel.PortList.Count; i++)
                    {
                        // Whatever is open is closed before the next port is chosen, so only one
                        // port is open at a time during the scan.
                        if (ComModel.IsOpen)
                            ComModel.Close();
                        ComModel.Port = ComModel.PortList[i]; //选择端口
                        ComModel.Open(); //打开串口
                        // Awaiting keeps the UI responsive during the handshake wait; the first
                        // port that answers stays open and ends the loop.
                        if (await CheckComModel())
                        {
                            ComState = "Disconnect";
                            break;
                        }
                        else
                        {
                            if (ComModel.IsOpen)
                                ComModel.Close();
                            // Failure is reported only after the last port: with three ports and
                            // no reply, ComState returns to "Connect" and a single message box
                            // appears after the third.
                            if (i == ComModel.PortList.Count - 1)
                            {
                                ComState = "Connect";
                                MessageBox.Show("建立通讯失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                        }
                    }
                }
                else
                    MessageBox.Show("未检测到通讯设备！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                // An active key or PWM session is stopped first so the device receives the stop
                // frame; PwmDuty is zeroed so later timer frames carry 0.
                if (SelectMode == CtrlMode.KeyCtrl) //按键模式
                {
                    if (KeyState == "Stop")
                        KeyConnectFunction(null); 
                }
                else //PWM模式
                {
                    if(PwmState == "Stop")
                    {
                        PwmConnectFunction(null); 
                        PwmDuty = 0;
                    }
                }

                //等待控制报文发送完毕
                await Task.Delay(200);
                // The preceding 200 ms wait covers the 100 ms pause inside KeyConnectFunction and
                // PwmConnectFunction, whose frames would otherwise go out after the port closed;
                // those functions still see ComState "Disconnect" during that wait.
                if (ComModel.Close())
                {
                    ComState = "Connect";
                }
                else
                {
                    // Both outcomes return ComState to "Connect", so a failed close still allows a
                    // new scan.
                    ComState = "Connect";
                    MessageBox.Show("关闭通讯失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// 连接检查
        /// </summary>
        private async Task<bool> CheckComModel()
        {
            // Runs on the thread pool so Thread.Sleep does not block the UI. IsConnect is cleared
            // first and read after 200 ms; this method never sets it to true, so success depends
            // on ComModel doing so when a reply arrives in that window.
            return await Task.Run(() =>
            {
                ComModel.IsConnect = false;
                byte[] buffer = new byte[6];
                buffer[0] = 0xAA;
                buffer[1] = 0x55;
                buffer[2] = 0x03;
                buffer[3] = 0x00;
                buffer[4] = 0x01;
                // Checksum example: 0xAA + 0x55 + 0x03 + 0x00 + 0x01 = 0x103, which wraps to 0x03
                // in buffer[5].
                for (int i = 0; i < buffer.Length - 1; i++)
                {
                    buffer[5] += buffer[i];
                }
                // On a closed port the send is skipped, but the wait still runs and the result
                // rests only on IsConnect.
                if (ComModel.IsOpen)
                    ComModel.Send(buffer);
                Thread.Sleep(200);
                if (ComModel.IsConnect == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// 刷新端口列表命令
        /// </summary>
        public CommandBase RefreshComCommand { get; set; }

        private void RefreshComFunction(object parameter)
        {
            // Only refreshes PortList; the currently open port is not touched.
            ComModel.GetSerialPort();
        }
        /// <summary>
        /// 自动跟踪命令
        /// </summary>
        public CommandBase ScrollAutoCommand { get; set; }

        private void ScrollAutoFunction(object parameter)
        {
            // Reset drops any zoom or pan the user applied, so the time axis goes back to the
            // moving 10-second window that Received_Data sets.
            xAxis.Reset();
            ChartModel.InvalidatePlot(true);
        }

        /// <summary>
        /// 刻度重置命令
        /// </summary>
        public CommandBase ResetScaleCommand { get; set; }

        private void ResetScaleFunction(object parameter)
        {
            // Equal or inverted bounds, e.g. 5000 and 5000, are rejected and the chart is left as
            // it was.
            if (MaxValue <= MinValue)
            {
                MessageBox.Show("刻度值设置有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            MinScale = MinValue;
            MaxScale = MaxValue;
            // Reset clears any user zoom first; otherwise the zoomed view range would take
            // precedence over the new Minimum and Maximum.
            yAxis.Reset();
            yAxis.Minimum = MinValue;
            yAxis.Maximum = MaxValue;
            ChartModel.InvalidatePlot(true);
        }

        /// <summary>
        /// 发送数据命令
        /// </summary>
        public CommandBase SendDataCommand { get; set; }

        /// <summary>
        /// Sends the hex bytes typed in SendData, separated by spaces, while connected.
        /// </summary>
        private void SendDataFunction(object parameter)
        {
            // While not connected the command silently does nothing.
            if (ComState != "Disconnect") return;

            // Splitting on spaces and dropping empty tokens turns "AA 55  03" into 0xAA, 0x55,
            // 0x03; empty input yields a zero-length array, which is still passed to Send.
            string[] hex = (ComModel.SendData ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] buffer = new byte[hex.Length];
            for (int i = 0; i < hex.Length; i++)
            {
                // HexNumber accepts bare hex digits only, so "0x10", "1FF" (over 255) or "G1"
                // fail; the whole send is then aborted and no partial frame goes out.
                if (!byte.TryParse(hex[i], NumberStyles.HexNumber, null, out buffer[i]))
                {
                    MessageBox.Show("发送数据格式有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
            ComModel.Send(buffer);
        }

        /// <summary>
        /// 按键开关命令
        /// </summary>
        public CommandBase KeyDownCommand { get; set; }
        /// <summary>
        /// Sends a 6-byte frame with 0x01 in byte 4 (checksum 0x107 wraps to 0x07). It needs both
        /// the link and KeyState "Stop", which KeyConnectFunction sets when a key session starts,
        /// so presses outside a session are ignored.
        /// </summary>
        private void KeyDownFunction(object parameter)
        {
            if (ComState != "Disconnect") return;
            if (KeyState != "Stop") return;

            byte[] buffer = new byte[6];
            buffer[0] = 0xAA;
            buffer[1] = 0x55;
            buffer[2] = 0x06;
            buffer[3] = 0x01;
            buffer[4] = 0x01;
            for (int i = 0; i < buffer.Length - 1; i++)
            {
                buffer[5] += buffer[i];
            }
            ComModel.Send(buffer); 
        }
        /// <summary>
        /// 按键开关命令
        /// </summary>
        public CommandBase KeyUpCommand { get; set; }
        /// <summary>
        /// Same guards and frame as KeyDownFunction but with 0x00 in byte 4, so the checksum wraps
        /// from 0x106 to 0x06.
        /// </summary>
        private void KeyUpFunction(object parameter)
        {
            if (ComState != "Disconnect") return;
            if (KeyState != "Stop") return;

            byte[] buffer = new byte[6];
            buffer[0] = 0xAA;
            buffer[1] = 0x55 ;
            buffer[2] = 0x06;
            buffer[3] = 0x01;
            buffer[4] = 0x00;
            for (int i = 0; i < buffer.Length - 1; i++)
            {
                buffer[5] += buffer[i];
            }
            ComModel.Send(buffer);
        }

        /// <summary>
        /// 按键宽调命令
        /// </summary>
        public CommandBase KeyConnectCommand { get; set; }
        /// <summary>
        /// KeyState "Start" means no key session is running. Calling it then sends the 0x01 frame
        /// and flips the state to "Stop", which enables KeyDown, KeyUp and the shutdown before
        /// closing. The reverse call sends the 0x00 frame after a 100 ms pause.
        /// </summary>
        private async void KeyConnectFunction(object parameter)
        {
            if (ComState != "Disconnect") return;

            if(KeyState == "Start")
            {
                KeyState = "Stop";
                //建立宽调通讯
                byte[] bufferStop = new byte[6];
                bufferStop[0] = 0xAA;
                bufferStop[1] = 0x55;
                bufferStop[2] = 0x06;
                bufferStop[3] = 0x08;
                bufferStop[4] = 0x01;
                for (int i = 0; i < bufferStop.Length - 1; i++)
                {
                    bufferStop[5] += bufferStop[i];
                }
                ComModel.Send(bufferStop);
            }
            else
            {
                // The state changes before the await, so a repeat call during the pause takes the
                // "Start" branch and starts a new session.
                KeyState = "Start";
                //系统启动
                await Task.Delay(100);
                byte[] bufferCtrl = new byte[6];
                bufferCtrl[0] = 0xAA;
                bufferCtrl[1] = 0x55;
                bufferCtrl[2] = 0x06;
                bufferCtrl[3] = 0x08;
                bufferCtrl[4] = 0x00;
                for (int i = 0; i < bufferCtrl.Length - 1; i++)
                {
                    bufferCtrl[5] += bufferCtrl[i];
                }
                ComModel.Send(bufferCtrl);
            }
        }

        /// <summary>
        /// PWM宽调命令
        /// </summary>
        public CommandBase PwmConnectCommand { get; set; }
        /// <summary>
        /// Mirrors KeyConnectFunction with its own state string. The starting frame has 0x03 in
        /// byte 4 (checksum 0x110 gives 0x10); the stopping frame is byte-for-byte the same as the
        /// key stop frame (checksum 0x0D).
        /// </summary>
        private async void PwmConnectFunction(object parameter)
        {
            if (ComState != "Disconnect") return;

            if (PwmState == "Start")
            {
                PwmState = "Stop";
                //建立宽调通讯
                byte[] bufferStop = new byte[6];
                bufferStop[0] = 0xAA;
                bufferStop[1] = 0x55;
                bufferStop[2] = 0x06;
                bufferStop[3] = 0x08;
                bufferStop[4] = 0x03;
                for (int i = 0; i < bufferStop.Length - 1; i++)
                {
                    bufferStop[5] += bufferStop[i];
                }
                ComModel.Send(bufferStop);
            }
            else
            {
                PwmState = "Start";
                //系统启动
                await Task.Delay(100);
                byte[] bufferCtrl = new byte[6];
                bufferCtrl[0] = 0xAA;
                bufferCtrl[1] = 0x55;
                bufferCtrl[2] = 0x06;
                bufferCtrl[3] = 0x08;
                bufferCtrl[4] = 0x00;
                for (int i = 0; i < bufferCtrl.Length - 1; i++)
                {
                    bufferCtrl[5] += bufferCtrl[i];
                }
                ComModel.Send(bufferCtrl);
            }
        }

        /// <summary>
        /// PWM占空比命令
        /// </summary>
        public CommandBase PwmDutyCommand { get; set; }
        /// <summary>
        /// Sends only during a PWM session (PwmState "Stop"). Timer_Tick also sends the duty every
        /// 100 ms on its own, in a longer 9-byte frame.
        /// </summary>
        private void PwmDutyFunction(object parameter)
        {
            if (ComState != "Disconnect") return;
            if (PwmState != "Stop") return;

            byte[] buffer = new byte[8];
            buffer[0] = 0xAA;
            buffer[1] = 0x55;
            buffer[2] = 0x10;
            buffer[3] = 0x06;
            buffer[4] = 0x02;
            // Little-endian 16-bit duty. Example: PwmDuty 300 (0x012C) gives 0x2C, 0x01, and the
            // byte sum 0x144 leaves 0x44 in buffer[7].
            buffer[5] = (byte)(PwmDuty & 0xFF);
            buffer[6] = (byte)((PwmDuty & 0xFF00)>>8);
            
            for (int i = 0; i < buffer.Length - 1; i++)
            {
                buffer[7] += buffer[i];
            }
            ComModel.Send(buffer);
        }

        public CommandBase UserCtrlCommand { get; set; }
        /// <summary>
        /// Reacts to a mode change. Choosing key control stops a running PWM session and zeroes
        /// PwmDuty; choosing the other mode stops a running key session. If the unselected mode is
        /// idle, or the link is down, nothing is sent and no state flips.
        /// </summary>
        private void UserCtrlFunction(object parameter)
        {
            if(SelectMode == CtrlMode.KeyCtrl)
            {
                if (PwmState == "Stop") //PWM模式
                {
                    PwmConnectFunction(null);
                    PwmDuty = 0;
                }
            }
            else
            {
                if(KeyState == "Stop") //按键模式
                {
                    KeyConnectFunction(null); 
                }
            }
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="data"></param>
        public void Received_Data(byte[] data)
        {
            // Frames shorter than 9 bytes are ignored entirely; bytes 5 to 8 are read as a
            // little-endian 32-bit speed.
            if (data.Length >= 9)
            {
                // The hex string is built most significant byte first: bytes 5 to 8 = 0x10, 0x27,
                // 0x00, 0x00 give "00002710" = 10000. With the top bit set, base-16
                // Convert.ToInt32 returns a negative value, e.g. "FFFFFFFF" is -1.
                MotorSpeed = Convert.ToInt32(data[8].ToString("X2") + data[7].ToString("X2") + data[6].ToString("X2") + data[5].ToString("X2"), 16);
                receivedFrames++;
                DateTime dateTime = DateTime.Now;

                lineSeries.Points.Add(new OxyPlot.DataPoint(DateTimeAxis.ToDouble(dateTime), MotorSpeed));
                // Caps the series at 2000 points: the 2001st point evicts the oldest one.
                if (lineSeries.Points.Count > 2000) lineSeries.Points.RemoveAt(0);

                DateTimeAxis seriesAxis = lineSeries.XAxis as DateTimeAxis;
                // Once the series is bound to a DateTimeAxis and has two or more points, the
                // visible window runs from 10 seconds before to 1 second after the newest sample,
                // so the chart scrolls with incoming data.
                if (seriesAxis != null && lineSeries.Points.Count > 1)
                {
                    double min = DateTimeAxis.ToDouble(dateTime.AddSeconds(-10));
                    double max = DateTimeAxis.ToDouble(dateTime.AddSeconds(1));
                    //range
                    seriesAxis.Minimum = min;
                    seriesAxis.Maximum = max;
                }
                // Passing true makes OxyPlot re-read the series data, so the new point and the new
                // axis range both show on the next render.
                ChartModel.InvalidatePlot(true);
            }
        }
        #endregion
    }
}
