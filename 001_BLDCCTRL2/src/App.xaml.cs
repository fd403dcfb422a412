/*
 * Configures log4net before the base startup runs, so logging is ready before any Startup event
 * handler runs.
 */
using System.Windows;

namespace BLDC_CTRL2
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            //读取App.config中的log4net配置
            log4net.Config.XmlConfigurator.Configure();
            base.OnStartup(e);
        }
    }
}
