using System;
using System.Windows;
using System.Windows.Interactivity;

namespace UmlDiagramDesigner.Helpers
{
    /// <summary>
    /// Used to handle some navigation events in WPF which casue "System.InvalidOperationException: There is no Source for this KeyboardEventArgs"
    /// </summary>
    public class HandleEventTrigger : System.Windows.Interactivity.EventTrigger
    {
        /// <summary>
        /// Called when [event].
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        protected override void OnEvent(EventArgs eventArgs)
        {
            var args = eventArgs as RoutedEventArgs;
            if (args != null)
            {
                // Marking the routed event handled stops WPF routing it further before the
                // trigger's actions run. Non-routed arguments pass through unchanged.
                args.Handled = true; // Disables event route by WPF internals
            }
            base.OnEvent(eventArgs);
        }
    }
}
