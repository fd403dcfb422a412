/*
 * Binds the window to one MainViewModel and maps pressing and releasing the key button to separate
 * commands.
 */
using System.Windows;
using System.Windows.Input;

namespace BLDC_FG
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel viewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        //按下按键
        private void btn_Key_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            viewModel.KeyDownCommand.Execute(null);
        }

        //放开按键
        private void btn_Key_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            viewModel.KeyUpCommand.Execute(null);
        }
    }
}
