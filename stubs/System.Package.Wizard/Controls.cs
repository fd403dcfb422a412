// Stand-in for the UI library System.Package.Wizard (not served here): its styled controls are the
// plain WPF ones.
using System.Windows.Controls;

namespace System.Package.Wizard.Controls
{
    public class AyButton : Button
    {
    }

    public class AyComboBox : ComboBox
    {
    }
}
