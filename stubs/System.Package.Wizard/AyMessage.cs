// Stand-in for the UI library System.Package.Wizard (not served here): its message shows the text
// in a small window that closes itself after the given seconds.
using System.Windows;
using System.Windows.Threading;

namespace System.Package.Wizard.Global.Message
{
    public static class AyMessage
    {
        public static void Success(string text, object owner, int seconds)
        {
            Show(text, "Success", seconds);
        }

        public static void Error(string text, object owner, int seconds)
        {
            Show(text, "Error", seconds);
        }

        private static void Show(string text, string title, int seconds)
        {
            var window = new Window
            {
                Title = title,
                Content = text,
                Padding = new Thickness(20),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Topmost = true
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (s, e) => { timer.Stop(); window.Close(); };
            timer.Start();
            window.Show();
        }
    }
}
