// Stand-in for System.Windows.Interactivity (no registry reachable here serves it): the action that
// executes a bound command when its trigger fires.
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// This stub has no CommandName property, unlike System.Windows.Interactivity, where the
    /// command can also be looked up by name on the associated object.
    /// </summary>
    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
