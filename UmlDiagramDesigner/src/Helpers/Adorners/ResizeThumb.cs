/*
 * Resizes a diagram item from the edge named by the thumb's own alignment. Top and Left move the
 * position and shrink the size by the same amount, so the opposite edge stays put. Bottom and
 * Right change only the size, and other alignments leave that axis alone. Each shrink is capped so
 * the size never drops below MinHeight or MinWidth.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Helpers.Adorners
{
    public class ResizeThumb : DiagramItemThumbBase
    {
        public ResizeThumb()
        {
            DragDelta += ResizeThumb_DragDelta;
        }

        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var viewModel = DataContext as DiagramItemViewModelBase;

            if (viewModel != null)
            {
                double deltaVertical;
                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Bottom:
                        // With Height 100 and MinHeight 40, dragging up 80 gives min(80, 60) = 60
                        // and Height 40. Dragging down 30 gives -30 and Height 130, since growth
                        // has no cap.
                        deltaVertical = Math.Min(-e.VerticalChange, viewModel.Height - viewModel.MinHeight);
                        viewModel.Height -= deltaVertical;
                        break;
                    case VerticalAlignment.Top:
                        deltaVertical = Math.Min(e.VerticalChange, viewModel.Height - viewModel.MinHeight);
                        viewModel.TopPosition += deltaVertical;
                        viewModel.Height -= deltaVertical;
                        break;
                }

                double deltaHorizontal;
                switch (HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        deltaHorizontal = Math.Min(e.HorizontalChange, viewModel.Width - viewModel.MinWidth);
                        viewModel.LeftPosition += deltaHorizontal;
                        viewModel.Width -= deltaHorizontal;
                        break;
                    case HorizontalAlignment.Right:
                        deltaHorizontal = Math.Min(-e.HorizontalChange, viewModel.Width - viewModel.MinWidth);
                        viewModel.Width -= deltaHorizontal;
                        break;
                }
            }
            e.Handled = true;
        }
    }
}
