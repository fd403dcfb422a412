/*
 * Adapts ICommand to two delegates set after construction, so a command's run and enablement logic
 * can be supplied as lambdas.
 */
using System;
using System.Windows.Input;

namespace BLDC_CTRL2.Common
{
    public class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter)
        {
            // With no DoCanExecute set, the command reports itself as disabled.
            return DoCanExecute?.Invoke(parameter) ?? false;
        }

        public void Execute(object parameter)
        {
            DoExecute?.Invoke(parameter);
        }
        public Action<object> DoExecute { get; set; }
        public Func<object, bool> DoCanExecute { get; set; }
    }
}
