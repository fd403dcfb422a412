using System.Windows;

namespace BLDC_FG
{
    public partial class App : Application
    {
    }
}
