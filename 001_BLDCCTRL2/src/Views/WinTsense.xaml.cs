/*
 * Loads the XAML with the circuit description; no state or handlers.
 */
using System.Windows;

namespace BLDC_CTRL2.Views
{
    /// <summary>
    /// Tsense 侦测电路说明
    /// </summary>
    public partial class WinTsense : Window
    {
        public WinTsense()
        {
            InitializeComponent();
        }
    }
}
