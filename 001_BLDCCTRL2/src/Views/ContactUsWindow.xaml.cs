/*
 * Loads the window's XAML-defined content; the code-behind adds nothing else.
 */
using System.Windows;

namespace BLDC_CTRL2.Views
{
    public partial class ContactUsWindow : Window
    {
        public ContactUsWindow()
        {
            InitializeComponent();
        }
    }
}
