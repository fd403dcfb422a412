/*
 * Base for bindable objects: subclasses call DoNotify with a property name after changing that
 * property.
 */
using System.ComponentModel;

namespace BLDC_CTRL2.Common
{
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void DoNotify(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
