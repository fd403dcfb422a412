/*
 * Each new window gets its own HistoryViewModel as DataContext, so no history state is shared
 * between windows.
 */
using BLDC_CTRL2.ViewModels;
using System.Windows;

namespace BLDC_CTRL2.Views
{
    /// <summary>
    /// HistoryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryWindow : Window
    {
        public HistoryWindow()
        {
            InitializeComponent();
            DataContext = new HistoryViewModel();
        }
    }
}
