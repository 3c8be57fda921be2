using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows;

namespace UmlDiagramDesigner.Helpers
{
    /// <summary>
    /// Provides behaviour to a text box so when the text box has the focus always all text is selected
    /// </summary>
    public class SelectAllTextBehaviour : Behavior<TextBox>
    {
        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Focus selects all text. The mouse-up handler selects all after every left click as
            // well, so clicking into a box that already has focus also selects the whole text.
            AssociatedObject.GotFocus += OnTextBoxGotFocus;
            AssociatedObject.PreviewMouseLeftButtonUp += OnTextBoxPreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>
        /// Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
        protected override void OnDetaching()
        {
            AssociatedObject.GotFocus -= OnTextBoxGotFocus;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnTextBoxPreviewMouseLeftButtonUp;
            base.OnDetaching();
        }

        /// <summary>
        /// Called when [text box got focus].
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            AssociatedObject.SelectAll();
        }

        private void OnTextBoxPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            AssociatedObject.SelectAll();
        }
    }
}
