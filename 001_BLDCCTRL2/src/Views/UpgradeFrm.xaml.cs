/*
 * Exposes the file name, version, size and progress controls as properties, so the download code
 * can fill the window without touching its controls.
 */
using System.Windows;

namespace BLDC_CTRL2.Views
{
    /// <summary>
    /// 下载新版本的进度窗口；关闭窗口即取消下载。
    /// </summary>
    public partial class UpgradeFrm : Window
    {
        public UpgradeFrm()
        {
            InitializeComponent();
        }

        public string FileName
        {
            get { return tb_FileName.Text; }
            set { tb_FileName.Text = value; }
        }

        public string NewVersion
        {
            get { return tb_NewVersion.Text; }
            set { tb_NewVersion.Text = value; }
        }

        public string Size
        {
            get { return tb_Size.Text; }
            set { tb_Size.Text = value; }
        }

        public int ProgressValue
        {
            // The progress bar holds a double, and the cast truncates it; 42.7 reads back as 42.
            get { return (int)pb_Progress.Value; }
            set { pb_Progress.Value = value; }
        }
    }
}
