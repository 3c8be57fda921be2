/*
 * Drags a diagram item: each DragDelta adds its horizontal and vertical change to the view model's
 * left and top positions, without bounds, and skips any DataContext that is no diagram item view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Helpers.Adorners
{
    public class MoveThumb : DiagramItemThumbBase
    {
        public MoveThumb()
        {
            DragDelta += MoveThumb_DragDelta;
        }


        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var viewModel = DataContext as DiagramItemViewModelBase;

            if (viewModel != null)
            {
                viewModel.LeftPosition += e.HorizontalChange;
                viewModel.TopPosition += e.VerticalChange;
            }
        }
    }
}
