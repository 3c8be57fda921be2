/*
 * Base for item thumbs. A left press, caught in the preview phase before dragging starts, runs
 * ItemSelectedCommand on the DataContext, or does nothing when that is no diagram item view model.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Helpers.Adorners
{
    public abstract class DiagramItemThumbBase : Thumb
    {
        protected DiagramItemThumbBase()
        {
            PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var viewModel = DataContext as DiagramItemViewModelBase;
            viewModel?.ItemSelectedCommand.Execute(null);
        }
    }
}
