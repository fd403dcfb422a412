/*
 * Code-behind for the main window. It creates the MainViewModel and listens to its property
 * changes: IsClose closes the window, and SelectPack redraws the package. It draws a chip's
 * package and pin labels on MyCanvas from the PinDto list the pin helper returns, as two rows of
 * pins or as a square with pins on four sides. It also filters keystrokes in the numeric text
 * boxes, tidies their text when they lose focus, and opens documents or an external tool found
 * under the application's Sources folder. Other handlers open modal dialogs or pass drop-down
 * choices to view-model commands.
 */
using BLDC_CTRL2.Common;
using BLDC_CTRL2.Models;
using BLDC_CTRL2.ViewModels;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BLDC_CTRL2.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Supplies the pin list for a chip and package. The constructor and DrawPins ask it for a
        /// new list before every drawing.
        /// </summary>
        MF324PinHelper mf324PinHelper = new MF324PinHelper(); //引脚Helper
        /// <summary>
        /// Holds the list most recently drawn. Both drawing methods add a "/" to the FucName of its
        /// entries, so the list keeps the decorated names after a drawing.
        /// </summary>
        List<PinDto> PinList = new List<PinDto>();

        /// <summary>
        /// The order matters: InitializeComponent creates MyCanvas, the view model must exist
        /// before it is subscribed to, and drawing needs both the canvas and the pin list.
        /// </summary>
        public MainWindow()
        {
         
            InitializeComponent();
            // DataContext is typed as object, so the handler subscription below casts it back to
            // MainViewModel. The subscription is made before any later SelectPack or IsClose
            // change can be raised.
            DataContext = new MainViewModel();
            ((MainViewModel)DataContext).PropertyChanged += MainViewModel_PropertyChanged;
           
            // The first drawing always uses the two-row package and calls DrawPackage directly
            // rather than going through DrawPins.
            PinList = mf324PinHelper.GetPins("MF324", "SOP16");
            //引脚包装绘制以及图片
            DrawPackage("MF324", "SOP16", PinList);
        }

     
 
        /// <summary>
        /// The back button does the same as the close button and closes this window.
        /// </summary>
        private void btn_Back_Click(object sender, RoutedEventArgs e)
        {

            // Closing the window raises the normal Closing and Closed events, so any handler
            // attached to them still runs.
            Close();
          
        }

        private void btn_MiniSize_Click(object sender, RoutedEventArgs e)
        {
            // Only minimises the window; its state and contents are kept.
            this.WindowState = WindowState.Minimized;
        }

        private void btn_Closed_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btn_SelectPath_Click(object sender, RoutedEventArgs e)
        {
            // 创建文件夹对话框对象
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            // 设置对话框的描述信息
            folderBrowserDialog.ShowNewFolderButton = false;
            System.Windows.Interop.HwndSource hwndSource = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            //将主窗体句柄传给方法
            ForeWindow fw = new ForeWindow(hwndSource.Handle);
            folderBrowserDialog.Description = "Select Path ...";


            // This is the WinForms folder dialog. ShowDialog blocks until the user confirms or
            // cancels.
            System.Windows.Forms.DialogResult showDialogResult = folderBrowserDialog.ShowDialog();
            // Only OK writes the path. On Cancel, tb_Path keeps whatever text it already had.
            if (showDialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // SelectedPath is the full path of the chosen folder.
                tb_Path.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// 整数输入事件,去除前缀0，只允许输入数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The handler is shared by several boxes and works on whichever box raised the event.
            // It must be attached only to TextBox controls.
            TextBox textbox = sender as TextBox;
            // Keeps a lone leading zero from being followed by more digits. The check only acts
            // when the whole text is exactly "0".
            if (textbox.Text.StartsWith("0"))
            {
                // When the text is longer than one character it does not start with a lone zero,
                // so no clean-up is needed.
                if (textbox.Text.Length == 1)
                {
                    //不允许位数只有1位时左侧输入0
                    if (e.Text == "0")
                    {
                        // Typing "0" into a box holding "0" is refused, so "00" cannot appear.
                        e.Handled = true;
                        return;
                    }
                    // Any other keystroke first clears the lone zero, so the typed digit replaces
                    // it. For example, "0" followed by "7" becomes "7", not "07".
                    textbox.Text = "";
                }
            }

            // 输入正则
            string str = @"[^0-9]+";
            // The pattern matches any run of non-digit characters. If the typed text contains even
            // one, the whole input is refused; digits pass unchanged.
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, str))
            {
                // Setting Handled stops the TextBox from inserting the text, so the keystroke has
                // no effect.
                e.Handled = true;
                return;
            }

        }

        /// <summary>
        /// 整数输入事件,去除前缀0，只允许输入数字,且不能超过100
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Duty_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Same leading-zero and digits-only rules as TextBox_PreviewTextInput, plus a ceiling
            // of 100 on the resulting number.
            TextBox textbox = sender as TextBox;
            if (textbox.Text.StartsWith("0"))
            {
                if (textbox.Text.Length == 1)
                {
                    //不允许位数只有1位时左侧输入0
                    if (e.Text == "0")
                    {
                        e.Handled = true;
                        return;
                    }
                    // As in the plain handler, clearing the lone zero makes the next digit replace
                    // it.
                    textbox.Text = "";
                }
            }

            // 输入正则
            string str = @"[^0-9]+";
            // Non-digits are refused before any range check, so the parse below only ever sees
            // digits.
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, str))
            {
                e.Handled = true;
                return;
            }

            // 字符串的长度是否满足正则
            if (textbox.SelectionLength > 0)
            {
                // 带有替换性质的输入
                string resultString = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength).Insert(textbox.SelectionStart, e.Text);
                // With a selection, the candidate is the text after the selection has been
                // replaced by the keystroke. For example, "85" with "8" selected and "2" typed
                // gives "25".
                int iMaxNumber; // 记录输入数值的临时变量
                                // 如果替换处理后的字符串是一个合法的数字
                if (Int32.TryParse(resultString, out iMaxNumber))
                {
                    // 100 itself is accepted and 101 or more is refused. For example, "10" with
                    // the whole text selected and "9" typed gives "9", which is allowed.
                    if (iMaxNumber > 100)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                // 无替换性质的输入
                // 把输入的字符插入到输入点即可
                string resultString = textbox.Text.Insert(textbox.SelectionStart, e.Text);
                // Without a selection, the keystroke is inserted at the caret. For example, "10"
                // with the caret after "1" and "5" typed gives "150", which is refused.
                int iMaxNumber; // 记录输入数值的临时变量
                                // 如果替换处理后的字符串是一个合法的数字
                if (Int32.TryParse(resultString, out iMaxNumber))
                {
                    // The same ceiling as the selection branch, so 100 is still allowed, for
                    // example "10" with "0" typed at the end.
                    if (iMaxNumber > 100)
                    {
                        // This is the last statement of the handler, so no return is needed after
                        // refusing.
                        e.Handled = true;
                    }
                }
            }

        }

        /// <summary>
        /// 整数输入事件,去除前缀0，只允许输入数字,且不能超过20
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LC_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A copy of the duty handler with a ceiling of 20 in place of 100.
            TextBox textbox = sender as TextBox;
            if (textbox.Text.StartsWith("0"))
            {
                if (textbox.Text.Length == 1)
                {
                    //不允许位数只有1位时左侧输入0
                    if (e.Text == "0")
                    {
                        e.Handled = true;
                        return;
                    }
                    // The lone zero is cleared so the typed digit replaces it, as in the other
                    // integer handlers.
                    textbox.Text = "";
                }
            }

            // 输入正则
            string str = @"[^0-9]+";
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, str))
            {
                e.Handled = true;
                return;
            }

            // 字符串的长度是否满足正则
            if (textbox.SelectionLength > 0)
            {
                // 带有替换性质的输入
                string resultString = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectionLength).Insert(textbox.SelectionStart, e.Text);
                // The candidate text replaces the selection with the keystroke before it is
                // parsed.
                int iMaxNumber; // 记录输入数值的临时变量
                                // 如果替换处理后的字符串是一个合法的数字
                if (Int32.TryParse(resultString, out iMaxNumber))
                {
                    // 20 is accepted and 21 is refused. For example, "2" followed by "5" gives
                    // "25" and is refused, while "2" followed by "0" is kept.
                    if (iMaxNumber > 20)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            else
            {
                // 无替换性质的输入
                // 把输入的字符插入到输入点即可
                string resultString = textbox.Text.Insert(textbox.SelectionStart, e.Text);
                // Without a selection, the keystroke goes in at the caret. For example, "1" with
                // "9" typed before it gives "91", which exceeds 20.
                int iMaxNumber; // 记录输入数值的临时变量
                                // 如果替换处理后的字符串是一个合法的数字
                if (Int32.TryParse(resultString, out iMaxNumber))
                {
                    // The same ceiling of 20 as in the selection branch.
                    if (iMaxNumber > 20)
                    {
                        e.Handled = true;
                    }
                }
            }

        }

        /// <summary>
        /// Start和Acc小数输入事件,去除前缀0，只允许输入数字和小数点(去除减号)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Dots_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A decimal variant: digits and at most one dot, with no sign. A leading zero may be
            // followed only by a dot.
            TextBox textbox = sender as TextBox;
            if (textbox.Text.StartsWith("0"))
            {
                if (textbox.Text.Length == 1)
                {
                    //不允许位数只有1位时左侧输入0
                    if (e.Text == "0")
                    {
                        e.Handled = true;
                        return;
                    }
                    // A lone "0" followed by "." is kept, giving "0.". Here the zero is not
                    // cleared, unlike any other keystroke.
                    if (e.Text == ".")
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        // Any other non-zero keystroke clears the lone zero, so "0" then "3"
                        // becomes "3".
                        textbox.Text = "";
                    }
                }
            }
            // A dot is refused when the box is blank, so the text cannot start with ".", or when a
            // dot is already present, so "1.5" cannot become "1.5.".
            if (string.IsNullOrWhiteSpace(textbox.Text) || textbox.Text.Contains("."))
            {
                if (e.Text == ".")
                {
                    e.Handled = true;
                    return;
                }
            }

            // 输入正则，数字或者小数点
            string str = @"[^\d\.]+";
            // The class allows digits and the dot, so a minus sign or a letter is refused here.
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, str))
            {
                e.Handled = true;
                return;
            }

        }

        /// <summary>
        /// 失去焦点，空白的情况下赋值0，去除末尾的小数点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Shared lost-focus clean-up: an empty box becomes "0", and one trailing dot is
            // dropped.
            TextBox textbox = sender as TextBox;
            if (string.IsNullOrEmpty(textbox.Text))
            {
                // An empty box is given "0", so it never holds an empty value after the user
                // leaves it.
                textbox.Text = "0";
            }
            else
            {
                // Strips the dot that the decimal handler allows while typing. For example, "3."
                // becomes "3" and "0." becomes "0".
                if (textbox.Text.EndsWith("."))
                {
                    textbox.Text = textbox.Text.Remove(textbox.Text.Length - 1, 1);
                }
            }
        }

        /// <summary>
        /// 限流值输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LC_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks the value only when the text is a non-empty integer. Empty or non-numeric
            // text leaves without any message.
            TextBox textElem = sender as TextBox;
            if (!string.IsNullOrEmpty(textElem.Text))
            {
                if (int.TryParse(textElem.Text, out int value))
                {
                    // The accepted range is 50 to 200, both ends included. For example, 49 or 201
                    // shows the message, while 50 and 200 pass.
                    if (value > 200 || value < 50)
                    {
                        // The message box is modal and takes focus itself while it is shown.
                        MessageBox.Show("范围不对！");
                        // Refocusing is queued at Background priority so that it runs after the
                        // current focus change and the message box have finished. Calling Focus
                        // directly inside LostFocus would be overtaken by the focus move that is
                        // still pending.
                        this.Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    textElem.Focus();  //获取焦点

                                }), System.Windows.Threading.DispatcherPriority.Background);
                    }
                }
            }

        }

        /// <summary>
        /// 下拉框ComboBox滚轮事件拦截
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AyComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled during the preview phase keeps a combo box from
            // changing its selection when the mouse wheel turns over it.
            e.Handled = true;
        }

        /// <summary>
        /// 打开电路图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hd_Schematic_Click(object sender, RoutedEventArgs e)
        {
            // The folder is resolved from the application's base directory, so it does not depend
            // on the current working directory.
            var path = AppDomain.CurrentDomain.BaseDirectory + "Sources//Schematic";
            // This stays empty if the folder is missing or holds no matching file, and then
            // nothing is opened.
            var flieName = "";
            if (System.IO.Directory.Exists(path))
            {
                // Each match overwrites the previous one, so when several files match, the last
                // one in GetFiles order is opened.
                foreach (var file in System.IO.Directory.GetFiles(path))
                {
                    //获取文件的名称
                    var name = System.IO.Path.GetFileName(file);
                    // EndsWith here is case-sensitive, so a file ending in ".PDF" is not matched.
                    if (name.EndsWith(".pdf"))
                    {
                        flieName = file;
                    }
                }
            }

            // When nothing is found, the click does nothing and shows no message.
            if (!string.IsNullOrEmpty(flieName))
            {
                // The file path is handed to Process.Start, which opens the file in a separate
                // process.
                Process.Start(flieName);
            }
        }

        /// <summary>
        /// 打开数据手册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hd_Datasheet_Click(object sender, RoutedEventArgs e)
        {
            // Same scan as the schematic handler, but it matches by file-name prefix instead of
            // extension.
            var path = AppDomain.CurrentDomain.BaseDirectory + "Sources//DataSheet";
            var flieName = "";
            if (System.IO.Directory.Exists(path))
            {
                foreach (var file in System.IO.Directory.GetFiles(path))
                {
                    //获取文件的名称
                    var name = System.IO.Path.GetFileName(file);
                    // Any file whose name starts with this prefix matches, whatever its extension,
                    // and the last match found wins.
                    if (name.StartsWith("MF324 datasheet"))
                    {
                        flieName = file;
                    }
                }
            }

            if (!string.IsNullOrEmpty(flieName))
            {
                // Opening happens only when a file matched.
                Process.Start(flieName);
            }
        }

        //切换芯片,选择封装(绘制SOP 和 DIP类型)
        public void DrawPackage(string ChipName, string Package, List<PinDto> Pins)
        {

            // Removes everything drawn before, including a four-sided drawing, so switching
            // package types does not leave old shapes behind.
            MyCanvas.Children.Clear();

            // Half the pins go on each side. Integer division drops an odd last pin: with 15 pins,
            // 7 go on each side and Pins[14] is never drawn. With an empty list, no pins are
            // drawn.
            int pinCount = Pins.Count / 2;
            // MyCanvas.Width must hold an explicit number. If it were left unset, it would be NaN
            // and every position below would be NaN.
            double nWidth = MyCanvas.Width, nHeight = MyCanvas.Height;

            ////初始化引脚数目矩形框
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle()
            {
                Width = 120,
                Fill = System.Windows.Media.Brushes.LightGray, //填充色
                Stroke = System.Windows.Media.Brushes.Gray, //边框色
                StrokeThickness = 2     //边框宽度
            };

            this.MyCanvas.Children.Add(rect);
            // Centres the 120-wide body: with a width of 400, it spans x 140 to 260.
            rect.SetValue(Canvas.LeftProperty, (nWidth - 120) / 2);
            rect.SetValue(Canvas.TopProperty, 0D);
            //豆子
            System.Windows.Shapes.Ellipse ellipse = new System.Windows.Shapes.Ellipse()
            {
                Width = 15,
                Height = 15,
                Fill = System.Windows.Media.Brushes.Gray //填充色
            };
            this.MyCanvas.Children.Add(ellipse);
            // The small dot sits near the body's top-left corner, next to where pin 1 is drawn.
            ellipse.SetValue(Canvas.LeftProperty, (nWidth - 120) / 2 + 5);
            ellipse.SetValue(Canvas.TopProperty, 5D);

            // Each pin takes a 35-pixel step plus 20 of margin. For example, 8 pins per side give
            // a body height of 35*8+20 = 300.
            rect.Height = 35 * pinCount + 20;

            // The canvas grows or shrinks to fit the body plus 20. For example, a body height of
            // 300 gives a canvas height of 320.
            MyCanvas.Height = rect.Height + 20;
            // Each pass draws one left pin and the pin directly facing it on the right.
            for (int i = 0; i < pinCount; i++)
            {
                ////左引脚框
                Border border = new Border()
                {
                    Width = 30,
                    Height = 18,
                    BorderThickness = new Thickness(2, 2, 0, 2),
                    BorderBrush = System.Windows.Media.Brushes.Gray,//边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textName = new TextBlock()
                {
                    Text = (i + 1).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The box's left, top and bottom borders are drawn but not its right one, so the
                // box joins the body's left edge.
                border.Child = textName;
                this.MyCanvas.Children.Add(border);
                // The 30-wide pin box ends exactly at the body's left edge.
                border.SetValue(Canvas.LeftProperty, (nWidth - 120) / 2 - 30);
                // Pin rows are 35 apart, starting at 20. For example, with 8 pins per side, i=7
                // sits at 265 and its 18-high box ends at 283, inside the 300 body.
                border.SetValue(Canvas.TopProperty, 20D + 35 * i);


                //引脚具体功能
                var panel = new StackPanel();
                panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.MyCanvas.Children.Add(panel);
                // Canvas.Right is measured from the canvas's right edge, so the panel's right edge
                // lands at (nWidth-120)/2-35. That is 5 pixels left of the pin box, so the labels
                // grow leftward away from it.
                panel.SetValue(Canvas.RightProperty, nWidth - ((nWidth - 120) / 2) + 35);
                // The panel is placed 2 pixels below the pin box so that its 12-point text lines
                // up inside the 18-high box.
                panel.SetValue(Canvas.TopProperty, 22D + 35 * i);

                //左侧引脚功能栈板
                if (!string.IsNullOrEmpty(Pins[i].DefName))
                {
                    // DefName appears first on the left, as a green-on-yellow badge, and only when
                    // it is not empty.
                    TextBlock textFirst = new TextBlock();
                    textFirst.Text = Pins[i].DefName;
                    textFirst.FontSize = 12;
                    textFirst.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirst.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirst.Margin = new Thickness(0, 0, 10, 0);
                    textFirst.Padding = new Thickness(5, 0, 5, 0);
                    textFirst.HorizontalAlignment = HorizontalAlignment.Right;
                    panel.Children.Add(textFirst);
                }
                if (!string.IsNullOrEmpty(Pins[i].FucName))
                {
                    // The "/" is added to the PinDto itself, so the list entry keeps the decorated
                    // name. On the left, the label reads DefName, then FucName/, then PinName
                    // toward the body.
                    Pins[i].FucName += "/";

                    TextBlock textTwo = new TextBlock();
                    textTwo.Text = Pins[i].FucName;
                    textTwo.FontSize = 12;
                    textTwo.Foreground = System.Windows.Media.Brushes.Red;
                    textTwo.Margin = new Thickness(0, 0, 0, 0);
                    textTwo.HorizontalAlignment = HorizontalAlignment.Right;
                    panel.Children.Add(textTwo);
                }
                // PinName is always added, even when it is empty, and it ends up closest to the
                // pin box.
                TextBlock textThird = new TextBlock();
                textThird.Text = Pins[i].PinName;
                textThird.FontSize = 12;
                textThird.Foreground = System.Windows.Media.Brushes.Blue;
                textThird.HorizontalAlignment = HorizontalAlignment.Right;
                panel.Children.Add(textThird);

                //右引脚框
                Border borderRight = new Border()
                {
                    Width = 30,
                    Height = 18,
                    BorderThickness = new Thickness(0, 2, 2, 2),
                    BorderBrush = System.Windows.Media.Brushes.Gray, //边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textNameRight = new TextBlock()
                {
                    Text = (pinCount * 2 - i).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The box's top, right and bottom borders are drawn but not its left one, so the
                // box joins the body's right edge.
                borderRight.Child = textNameRight;
                this.MyCanvas.Children.Add(borderRight);
                // The right pin box starts exactly at the body's right edge, (nWidth+120)/2.
                borderRight.SetValue(Canvas.LeftProperty, (nWidth + 120) / 2);
                borderRight.SetValue(Canvas.TopProperty, 20D + 35 * i);

                //引脚具体功能
                var panelTwo = new StackPanel();
                panelTwo.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.MyCanvas.Children.Add(panelTwo);
                // 35 = the 30-wide box plus a 5-pixel gap, mirroring the left side.
                panelTwo.SetValue(Canvas.LeftProperty, (nWidth + 120) / 2 + 35);
                panelTwo.SetValue(Canvas.TopProperty, 22D + 35 * i);

                TextBlock textPinTwo = new TextBlock();
                // The index is the drawn pin number minus one. For example, with 16 pins, i=0
                // reads Pins[15] for label 16.
                textPinTwo.Text = Pins[pinCount * 2 - i - 1].PinName;
                textPinTwo.FontSize = 12;
                textPinTwo.Foreground = System.Windows.Media.Brushes.Blue;
                textPinTwo.Margin = new Thickness(0, 0, 0, 0);
                textPinTwo.HorizontalAlignment = HorizontalAlignment.Left;
                panelTwo.Children.Add(textPinTwo);

                if (!string.IsNullOrEmpty(Pins[pinCount * 2 - i - 1].FucName))
                {
                    // On this side, "/" is put in front, so the label reads PinName, then
                    // /FucName, then DefName, moving away from the body. This too is stored back
                    // on the PinDto.
                    Pins[pinCount * 2 - i - 1].FucName = "/" + Pins[pinCount * 2 - i - 1].FucName;
                    TextBlock textTwo = new TextBlock();
                    textTwo.Text = Pins[pinCount * 2 - i - 1].FucName;
                    textTwo.FontSize = 12;
                    textTwo.Foreground = System.Windows.Media.Brushes.Red;
                    textTwo.Margin = new Thickness(0, 0, 0, 0);
                    textTwo.HorizontalAlignment = HorizontalAlignment.Left;
                    panelTwo.Children.Add(textTwo);
                }
                if (!string.IsNullOrEmpty(Pins[pinCount * 2 - i - 1].DefName))
                {
                    TextBlock textFirstTwo = new TextBlock();
                    textFirstTwo.Text = Pins[pinCount * 2 - i - 1].DefName;
                    textFirstTwo.FontSize = 12;
                    textFirstTwo.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirstTwo.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirstTwo.Margin = new Thickness(10, 0, 0, 0);
                    textFirstTwo.Padding = new Thickness(5, 0, 5, 0);
                    textFirstTwo.HorizontalAlignment = HorizontalAlignment.Left;
                    panelTwo.Children.Add(textFirstTwo);
                }
            }

            // The image is loaded as a pack URI resource from the application's own assembly.
            var image = new System.Windows.Controls.Image()
            {
                Width = 70,
                Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/syledex.png"))
            };
            this.MyCanvas.Children.Add(image);
            // An offset of 25 plus a width of 70 plus 25 fills the body's 120 width, so the image
            // is horizontally centred on it.
            image.SetValue(Canvas.LeftProperty, (nWidth - 120) / 2 + 25);
            // Places the image at about the middle of the body's height. For example, with a body
            // height of 300, its top is at 130.
            image.SetValue(Canvas.TopProperty, rect.Height / 2 - 20);

            //封装名
            Label label = new Label();
            // The caption joins the chip name and the package with a hyphen.
            label.Content = $"{ChipName}-{Package}";
            label.FontSize = 16;
            label.Margin = new Thickness(2, 0, 0, 0);
            label.Width = nWidth;
            label.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 30, 30, 30));
            this.MyCanvas.Children.Add(label);
            // The caption spans the full canvas width and is centred below the body, 10 pixels
            // under it.
            label.SetValue(Canvas.TopProperty, rect.Height + 10);
            label.HorizontalContentAlignment = HorizontalAlignment.Center;

        }

        #region 绘制QFN封装
        /// <summary>
        /// 切换芯片,选择封装(绘制QFN类型)
        /// </summary>
        /// <param name="ChipName"></param>
        /// <param name="Package"></param>
        /// <param name="Pins"></param>
        public void DrawPackageQFN(string ChipName, string Package, List<PinDto> Pins)
        {

            // Clears all previous shapes, as the two-row drawing does.
            MyCanvas.Children.Clear();

            // A quarter of the pins go on each side. Leftover pins when the count is not a
            // multiple of 4 are not drawn.
            int pinCount = Pins.Count / 4;

            // This layout uses a fixed height of 390 instead of the canvas's current height. Width
            // is still read from MyCanvas.
            double nWidth = MyCanvas.Width, nHeight = 390;

            ////初始化引脚数目矩形框
            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle
            {
                Width = 180, //矩形宽度
                Height = 180,
                Fill = System.Windows.Media.Brushes.LightGray, //填充色
                Stroke = System.Windows.Media.Brushes.Gray, //边框色
                StrokeThickness = 2     //边框宽度
            };
            this.MyCanvas.Children.Add(rect);
            rect.SetValue(Canvas.LeftProperty, (nWidth - 180) / 2);
            // Centres the 180-square body vertically: 390/2 - 90 = 105, so it spans y 105 to 285.
            rect.SetValue(Canvas.TopProperty, nHeight / 2 - 90);
            //豆子
            System.Windows.Shapes.Ellipse ellipse = new System.Windows.Shapes.Ellipse()
            {
                Width = 15,
                Height = 15,
                Fill = System.Windows.Media.Brushes.Gray //填充色
            };
            this.MyCanvas.Children.Add(ellipse);
            // The pin-1 dot sits near the body's top-left corner, as in the two-row drawing.
            ellipse.SetValue(Canvas.LeftProperty, (nWidth - 180) / 2 + 5);
            ellipse.SetValue(Canvas.TopProperty, nHeight / 2 - 90 + 5);


            // The canvas is set to the fixed 390 height that all positions below assume.
            MyCanvas.Height = 390;
            // Each pass draws one pin on each of the four sides.
            for (int i = 0; i < pinCount; i++)
            {
                #region 左侧
                ////左引脚框
                Border border = new Border()
                {
                    Width = 30,
                    Height = 18,
                    BorderThickness = new Thickness(2, 2, 0, 2),
                    BorderBrush = System.Windows.Media.Brushes.Gray,//边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textName = new TextBlock()
                {
                    Text = (i + 1).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                border.Child = textName;
                this.MyCanvas.Children.Add(border);
                // The left pin box ends at the body's left edge.
                border.SetValue(Canvas.LeftProperty, (nWidth - rect.Width) / 2 - 30);
                // Leaves the body's length minus four 18-pixel boxes as five equal gaps. With 4
                // pins per side, the gap is (180-72)/5 = 21.6, so i=0 sits at 126.6 and i=3 at
                // 245.4, ending 21.6 pixels above the body's bottom.
                border.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 + 18 * i + (rect.Height - 72) / 5 * (i + 1));


                //引脚具体功能
                var panel = new StackPanel();
                panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.MyCanvas.Children.Add(panel);
                // Measured from the right edge: the panel ends at (nWidth-180)/2-40, which is 10
                // pixels left of the pin box.
                panel.SetValue(Canvas.RightProperty, (nWidth + rect.Width) / 2 + 30 + 10);
                panel.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 + 18 * i + (rect.Height - 72) / 5 * (i + 1));

                //左侧引脚功能栈板
                if (!string.IsNullOrEmpty(Pins[i].DefName))
                {
                    TextBlock textFirst = new TextBlock();
                    textFirst.Text = Pins[i].DefName;
                    textFirst.FontSize = 12;
                    textFirst.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirst.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirst.Margin = new Thickness(0, 0, 10, 0);
                    textFirst.Padding = new Thickness(5, 0, 5, 0);
                    textFirst.HorizontalAlignment = HorizontalAlignment.Right;
                    panel.Children.Add(textFirst);
                }
                if (!string.IsNullOrEmpty(Pins[i].FucName))
                {
                    // As in the two-row drawing, the "/" is added to the PinDto itself.
                    Pins[i].FucName += "/";
                    TextBlock textTwo = new TextBlock();
                    textTwo.Text = Pins[i].FucName;
                    textTwo.FontSize = 12;
                    textTwo.Foreground = System.Windows.Media.Brushes.Red;
                    textTwo.Margin = new Thickness(0, 0, 0, 0);
                    textTwo.HorizontalAlignment = HorizontalAlignment.Right;
                    panel.Children.Add(textTwo);
                }
                TextBlock textThird = new TextBlock();
                textThird.Text = Pins[i].PinName;
                textThird.FontSize = 12;
                textThird.Foreground = System.Windows.Media.Brushes.Blue;
                textThird.HorizontalAlignment = HorizontalAlignment.Right;
                panel.Children.Add(textThird);
                #endregion
                #region 上侧
                //上侧引脚框
                Border borderUp = new Border()
                {
                    Width = 18,
                    Height = 30,
                    BorderThickness = new Thickness(2, 0, 2, 2),
                    BorderBrush = System.Windows.Media.Brushes.Gray,//边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textNameUp = new TextBlock()
                {
                    Text = (pinCount + i + 1).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The box's left, right and bottom borders are drawn but not its top one, so it
                // hangs from the body's bottom edge.
                borderUp.Child = textNameUp;
                this.MyCanvas.Children.Add(borderUp);
                // The same gap arithmetic as the vertical sides, applied along the 180 width.
                borderUp.SetValue(Canvas.LeftProperty, (nWidth - rect.Width) / 2 + 18 * i + (rect.Width - 72) / 5 * (i + 1));
                // (390+180)/2 = 285 is the body's bottom edge, so these pins are drawn below the
                // body.
                borderUp.SetValue(Canvas.TopProperty, (nHeight + rect.Height) / 2);


                //引脚具体功能
                var panelUp = new StackPanel();
                panelUp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                panelUp.HorizontalAlignment = HorizontalAlignment.Right;
                this.MyCanvas.Children.Add(panelUp);
                panelUp.SetValue(Canvas.RightProperty, (nWidth - rect.Width) / 2 + 18 * i + (rect.Width - 72) / 5 * (i + 1));
                // Starts the label 25 pixels down from the body edge, beyond the 30-high pin box
                // once rotated.
                panelUp.SetValue(Canvas.TopProperty, (nHeight + rect.Height) / 2 + 35 - 10);
                //以中心轴旋转-90度
                var lft = new System.Windows.Media.RotateTransform(270);
                // The panel has not been laid out yet, so ActualWidth and ActualHeight are 0 at
                // this point and the pivot comes from RenderTransformOrigin.
                lft.CenterX = panelUp.ActualWidth / 2;
                lft.CenterY = panelUp.ActualHeight / 2;
                panelUp.RenderTransform = lft;
                // (1,1) pivots the rotation around the panel's bottom-right corner.
                panelUp.RenderTransformOrigin = new Point(1, 1);


                // This group reads from the second quarter of the list, walking backward as i
                // rises.
                if (!string.IsNullOrEmpty(Pins[2 * pinCount - i - 1].DefName))
                {
                    TextBlock textFirstUp = new TextBlock();
                    textFirstUp.Text = Pins[2 * pinCount - i - 1].DefName;
                    textFirstUp.FontSize = 12;
                    textFirstUp.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirstUp.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirstUp.Margin = new Thickness(0, 0, 10, 0);
                    textFirstUp.Padding = new Thickness(5, 0, 5, 0);
                    textFirstUp.HorizontalAlignment = HorizontalAlignment.Right;
                    panelUp.Children.Add(textFirstUp);
                }
                if (!string.IsNullOrEmpty(Pins[2 * pinCount - i - 1].FucName))
                {
                    // The "/" is added after the name and stored on the PinDto.
                    Pins[2 * pinCount - i - 1].FucName = Pins[2 * pinCount - i - 1].FucName + "/";
                    TextBlock textTwoUp = new TextBlock();
                    textTwoUp.Text = Pins[2 * pinCount - i - 1].FucName;
                    textTwoUp.FontSize = 12;
                    textTwoUp.Foreground = System.Windows.Media.Brushes.Red;
                    textTwoUp.Margin = new Thickness(0, 0, 0, 0);
                    textTwoUp.HorizontalAlignment = HorizontalAlignment.Right;
                    panelUp.Children.Add(textTwoUp);
                }
                TextBlock textThirdUp = new TextBlock();
                textThirdUp.Text = Pins[2 * pinCount - i - 1].PinName;
                textThirdUp.FontSize = 12;
                textThirdUp.Foreground = System.Windows.Media.Brushes.Blue;
                textThirdUp.Margin = new Thickness(0, 0, 0, 0);
                textThirdUp.HorizontalAlignment = HorizontalAlignment.Right;
                // PinName is always added, even when it is empty.
                panelUp.Children.Add(textThirdUp);
                #endregion

                #region 右侧
                //右引脚框
                Border borderRight = new Border()
                {
                    Width = 30,
                    Height = 18,
                    BorderThickness = new Thickness(0, 2, 2, 2),
                    BorderBrush = System.Windows.Media.Brushes.Gray,//边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textNameRight = new TextBlock()
                {
                    Text = (pinCount * 3 - i).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The box's top, right and bottom borders are drawn but not its left one, so it
                // meets the body's right edge.
                borderRight.Child = textNameRight;
                this.MyCanvas.Children.Add(borderRight);
                // The right pin box begins at the body's right edge, (nWidth+180)/2.
                borderRight.SetValue(Canvas.LeftProperty, (nWidth + rect.Width) / 2);
                borderRight.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 + 18 * i + (rect.Height - 72) / 5 * (i + 1));

                //引脚具体功能
                var panelTwo = new StackPanel();
                panelTwo.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.MyCanvas.Children.Add(panelTwo);
                // 40 = the 30-wide box plus a 10-pixel gap, mirroring the left panel.
                panelTwo.SetValue(Canvas.LeftProperty, (nWidth + rect.Width) / 2 + 30 + 10);
                panelTwo.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 + 18 * i + (rect.Height - 72) / 5 * (i + 1));

                TextBlock textPinTwo = new TextBlock();
                // The index equals the label minus one. For example, i=0 reads Pins[11] for label
                // 12.
                textPinTwo.Text = Pins[3 * pinCount - i - 1].PinName;
                textPinTwo.FontSize = 12;
                textPinTwo.Foreground = System.Windows.Media.Brushes.Blue;
                textPinTwo.Margin = new Thickness(0, 0, 0, 0);
                textPinTwo.HorizontalAlignment = HorizontalAlignment.Left;
                panelTwo.Children.Add(textPinTwo);

                if (!string.IsNullOrEmpty(Pins[3 * pinCount - i - 1].FucName))
                {
                    // "/" goes in front on this side, and the change is stored on the PinDto.
                    Pins[3 * pinCount - i - 1].FucName = "/" + Pins[3 * pinCount - i - 1].FucName;
                    TextBlock textTwo = new TextBlock();
                    textTwo.Text = Pins[3 * pinCount - i - 1].FucName;
                    textTwo.FontSize = 12;
                    textTwo.Foreground = System.Windows.Media.Brushes.Red;
                    textTwo.Margin = new Thickness(0, 0, 0, 0);
                    textTwo.HorizontalAlignment = HorizontalAlignment.Left;
                    panelTwo.Children.Add(textTwo);
                }

                if (!string.IsNullOrEmpty(Pins[3 * pinCount - i - 1].DefName))
                {
                    TextBlock textFirstTwo = new TextBlock();
                    textFirstTwo.Text = Pins[3 * pinCount - i - 1].DefName;
                    textFirstTwo.FontSize = 12;
                    textFirstTwo.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirstTwo.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirstTwo.Margin = new Thickness(10, 0, 0, 0);
                    textFirstTwo.Padding = new Thickness(5, 0, 5, 0);
                    textFirstTwo.HorizontalAlignment = HorizontalAlignment.Left;
                    panelTwo.Children.Add(textFirstTwo);
                }
                #endregion

                #region 下侧
                //下侧引脚框
                Border borderDown = new Border()
                {
                    Width = 18,
                    Height = 30,
                    BorderThickness = new Thickness(2, 2, 2, 0),
                    BorderBrush = System.Windows.Media.Brushes.Gray,//边框色
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 211, 211, 211)), //背景色
                };
                TextBlock textNameDown = new TextBlock()
                {
                    Text = (pinCount * 4 - i).ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // The box's left, top and right borders are drawn but not its bottom one, so it
                // rests on the body's top edge.
                borderDown.Child = textNameDown;
                this.MyCanvas.Children.Add(borderDown);
                borderDown.SetValue(Canvas.LeftProperty, (nWidth - rect.Width) / 2 + 18 * i + (rect.Width - 72) / 5 * (i + 1));
                // (390-180)/2 - 30 = 75, so the 30-high box spans y 75 to 105 and touches the
                // body's top edge.
                borderDown.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 - 30);


                //引脚具体功能
                var panelDown = new StackPanel();
                panelDown.Orientation = System.Windows.Controls.Orientation.Horizontal;
                this.MyCanvas.Children.Add(panelDown);
                panelDown.SetValue(Canvas.LeftProperty, (nWidth - rect.Width) / 2 + 18 * i + (rect.Width - 72) / 5 * (i + 1));
                // The label panel starts 10 pixels above the pin box, at y 65.
                panelDown.SetValue(Canvas.TopProperty, (nHeight - rect.Height) / 2 - 30 - 10);
                //以中心轴旋转-90度
                var ltr = new System.Windows.Media.RotateTransform(270);
                //右边左边的中心就是自身的中心
                ltr.CenterX = panelDown.ActualWidth / 2;
                // As on the other rotated edge, the panel is not yet measured, so both centre
                // values are 0.
                ltr.CenterY = panelDown.ActualHeight / 2;
                panelDown.RenderTransform = ltr;
                // (0,0) pivots this rotation around the panel's top-left corner, so the text
                // extends upward from the box.
                panelDown.RenderTransformOrigin = new Point(0, 0);

                TextBlock textPinDown = new TextBlock();
                // The index equals the label minus one. For example, i=0 reads Pins[15] for label
                // 16.
                textPinDown.Text = Pins[4 * pinCount - i - 1].PinName;
                textPinDown.FontSize = 12;
                textPinDown.Foreground = System.Windows.Media.Brushes.Blue;
                textPinDown.Margin = new Thickness(0, 0, 0, 0);
                textPinDown.HorizontalAlignment = HorizontalAlignment.Right;
                panelDown.Children.Add(textPinDown);

                if (!string.IsNullOrEmpty(Pins[4 * pinCount - i - 1].FucName))
                {
                    // "/" goes in front, and the change is stored on the PinDto.
                    Pins[4 * pinCount - i - 1].FucName = "/" + Pins[4 * pinCount - i - 1].FucName;
                    TextBlock textTwo = new TextBlock();
                    textTwo.Text = Pins[4 * pinCount - i - 1].FucName;
                    textTwo.FontSize = 12;
                    textTwo.Foreground = System.Windows.Media.Brushes.Red;
                    textTwo.Margin = new Thickness(0, 0, 0, 0);
                    textTwo.HorizontalAlignment = HorizontalAlignment.Right;
                    panelDown.Children.Add(textTwo);
                }
                if (!string.IsNullOrEmpty(Pins[4 * pinCount - i - 1].DefName))
                {
                    TextBlock textFirstTwo = new TextBlock();
                    textFirstTwo.Text = Pins[4 * pinCount - i - 1].DefName;
                    textFirstTwo.FontSize = 12;
                    textFirstTwo.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 254, 212, 118));
                    textFirstTwo.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 3, 93, 48));
                    textFirstTwo.Margin = new Thickness(10, 0, 0, 0);
                    textFirstTwo.Padding = new Thickness(5, 0, 5, 0);
                    textFirstTwo.HorizontalAlignment = HorizontalAlignment.Right;
                    panelDown.Children.Add(textFirstTwo);
                }
                #endregion
            }
            var image = new System.Windows.Controls.Image()
            {
                Width = 70,
                Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/syledex.png"))
            };
            // The same image is used as in the two-row drawing.
            this.MyCanvas.Children.Add(image);
            image.SetValue(Canvas.LeftProperty, (nWidth - 120) / 2 + 25);
            image.SetValue(Canvas.TopProperty, (nWidth - rect.Height) / 2 - 40);


        }
        #endregion

        #region ChipType切换其下封装的事件
        private void cb_PackList_DropDownClosed(object sender, EventArgs e)
        {
            // Redraws from the combo box's current text every time the drop-down closes, even when
            // the selection did not change.
            DrawPins(this.cb_PackList.Text);
        }

        /// <summary>
        /// Draws the pins of a package: from the drop-down, and when the view model's SelectPack changes.
        /// </summary>
        private void DrawPins(string package)
        {
            // Fetches a new pin list for the fixed chip name and the given package, replacing
            // PinList.
            PinList = mf324PinHelper.GetPins("MF324", package);
            // The prefix check is case-sensitive. Packages starting with "QFN" get the four-sided
            // layout, and every other name gets two rows.
            if (package.StartsWith("QFN"))
            {
                DrawPackageQFN("MF324", package, PinList);
            }
            else
            {
                DrawPackage("MF324", package, PinList);
            }

        }
        #endregion
        /// <summary>
        /// 打开使用指导
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hd_Instructions_Click(object sender, RoutedEventArgs e)
        {
            // Same scan-and-open pattern as the datasheet handler, with its own folder and name
            // prefix.
            var path = AppDomain.CurrentDomain.BaseDirectory + "Sources//Instruction";
            var flieName = "";
            if (System.IO.Directory.Exists(path))
            {
                foreach (var file in System.IO.Directory.GetFiles(path))
                {
                    //获取文件的名称
                    var name = System.IO.Path.GetFileName(file);
                    if (name.StartsWith("MF324_BLDC_Tool_UM"))
                    {
                        flieName = file;
                    }
                }
            }

            if (!string.IsNullOrEmpty(flieName))
            {
                Process.Start(flieName);
            }
        }

        /// <summary>
        /// 打开FG软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hd_Tool_Click(object sender, RoutedEventArgs e)
        {
            //重复点击后会开启新窗口
            DateTime currentTime = DateTime.Now;

            // Clicks less than 500 ms after the last accepted one are ignored and do not move the
            // timer. For example, clicks at 0, 300 and 600 ms: the first is accepted, the second
            // ignored, and the third accepted because 600 - 0 is at least 500.
            if (currentTime - _lastClickTime < _doubleClickInterval)
            {
                // 双击操作
                return;
            }

            // 更新上次点击时间
            _lastClickTime = currentTime;

            // A null class name makes FindWindow match any top-level window whose title equals the
            // given text exactly.
            IntPtr fgHwnd = FindWindow(null, "BLDC_Tool");
            // A zero handle means no such window exists, so the tool is launched instead.
            if (fgHwnd.ToInt32() != 0)
            {
                // SW_RESTORE shows the window and, if it is minimised, restores it before it is
                // brought forward.
                ShowWindow(fgHwnd, SW_RESTORE);
                // Brings an already running tool to the front instead of starting another copy.
                SetForegroundWindow(fgHwnd);
                //窗口如果被最小化
                return;
            }

            // If no window was found, the tool's file is located by name prefix in the Tools
            // folder, with the last match winning.
            var path = AppDomain.CurrentDomain.BaseDirectory + "Sources//Tools";
            var flieName = "";
            if (System.IO.Directory.Exists(path))
            {
                foreach (var file in System.IO.Directory.GetFiles(path))
                {
                    //获取文件的名称
                    var name = System.IO.Path.GetFileName(file);
                    if (name.StartsWith("BLDC_FG"))
                    {
                        flieName = file;
                    }
                }
            }

            if (!string.IsNullOrEmpty(flieName))
            {
                // Nothing is started when the folder or a matching file is missing.
                Process.Start(flieName);
            }

        }


        /// <summary>
        /// This is the Win32 show command passed to ShowWindow to restore a window.
        /// </summary>
        const int SW_RESTORE = 9;
        /// <summary>
        /// P/Invoke declarations of the Win32 window functions used by the two tool handlers.
        /// </summary>
        [DllImport("user32.dll ")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// FindWindow returns a zero handle when no window matches.
        /// </summary>
        [DllImport("User32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        //打开BLDCVSENSE工具
        private void btn_Vsense_Click(object sender, RoutedEventArgs e)
        {
            // Each click creates a new window and shows it modally, blocking this window until it
            // is closed.
            WinVsense winVsense = new WinVsense();
            winVsense.ShowDialog();
        }
        //打开BLDCISENSE工具
        private void btn_Isense_Click(object sender, RoutedEventArgs e)
        {
            WinIsense winIsense = new WinIsense();
            winIsense.ShowDialog();
        }
        //打开BLDCTSENSE工具
        private void btn_Tsense_Click(object sender, RoutedEventArgs e)
        {
            WinTsense winTsense = new WinTsense();
            winTsense.ShowDialog();
        }

        private void Btn_History_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new modal history window, the same as hd_History_Click.
            HistoryWindow historyWindow = new HistoryWindow();
            historyWindow.ShowDialog();
        }

        private void hd_History_Click(object sender, RoutedEventArgs e)
        {
            // Duplicates Btn_History_Click, for the other control that is wired to it.
            HistoryWindow historyWindow = new HistoryWindow();
            historyWindow.ShowDialog();
        }

        private void hd_FgTool_Click(object sender, RoutedEventArgs e)
        {
            // Same find-or-launch logic as hd_Tool_Click, but without the 500 ms repeat-click
            // guard.
            IntPtr fgHwnd = FindWindow(null, "BLDC_Tool");
            if (fgHwnd.ToInt32() != 0)
            {
                ShowWindow(fgHwnd, SW_RESTORE);
                SetForegroundWindow(fgHwnd);
                //窗口如果被最小化
                return;
            }

            var path = AppDomain.CurrentDomain.BaseDirectory + "Sources//Tools";
            var flieName = "";
            if (System.IO.Directory.Exists(path))
            {
                foreach (var file in System.IO.Directory.GetFiles(path))
                {
                    //获取文件的名称
                    var name = System.IO.Path.GetFileName(file);
                    if (name.StartsWith("BLDC_FG"))
                    {
                        flieName = file;
                    }
                }
            }

            if (!string.IsNullOrEmpty(flieName))
            {
                Process.Start(flieName);
            }
        }

        private void hd_ContactUs_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new modal contact window, which blocks this window until it is closed.
            ContactUsWindow contactUsWindow = new ContactUsWindow();
            contactUsWindow.ShowDialog();

        }

        /// <summary>
        /// The view model closes the window by setting IsClose, as after an update was started.
        /// </summary>
        private void MainViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The close is queued on the dispatcher so it runs after this property-change
            // notification returns, not while the view model is still raising it.
            if (e.PropertyName == "IsClose" && ((MainViewModel)sender).IsClose)
                Dispatcher.BeginInvoke(new Action(Close));
            else if (e.PropertyName == "SelectPack")
                DrawPins(((MainViewModel)sender).SelectPack);
        }

        /// <summary>
        /// A selector whose change runs a command holds that command in its Tag; the chosen item is
        /// the command's parameter.
        /// </summary>
        private void cb_Command_DropDownClosed(object sender, EventArgs e)
        {
            // Tag must hold an ICommand. The selected item, which can be null, is passed as the
            // parameter each time the drop-down closes.
            ComboBox comboBox = (ComboBox)sender;
            ((ICommand)comboBox.Tag).Execute(comboBox.SelectedItem);
        }

        /// <summary>
        /// A pin selector holds its function's key in its Tag, for SelectPinEnableCommand.
        /// </summary>
        private void cb_Pin_DropDownClosed(object sender, EventArgs e)
        {
            ((MainViewModel)DataContext).SelectPinEnableCommand.Execute(((ComboBox)sender).Tag);
        }

        /// <summary>
        /// MinValue makes the first click always pass the repeat-click check in hd_Tool_Click.
        /// </summary>
        private DateTime _lastClickTime = DateTime.MinValue;
        /// <summary>
        /// The 500 ms window within which a repeated hd_Tool_Click is ignored.
        /// </summary>
        private readonly TimeSpan _doubleClickInterval = TimeSpan.FromMilliseconds(500);
    }
}
