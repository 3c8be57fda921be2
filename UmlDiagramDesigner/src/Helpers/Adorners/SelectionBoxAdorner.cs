/*
 * Draws a rubber-band box over the adorned element from a fixed start point to the latest mouse
 * position. While the left button is held, mouse moves capture the mouse, record the end point and
 * redraw. Once the button is up, the adorner releases capture and removes itself from the adorner
 * layer. On mouse up, a box that was actually dragged goes as a Rect to the canvas view model's
 * selection command, and focus returns to the adorned element.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using UmlDiagramDesigner.Annotations;
using UmlDiagramDesigner.ViewModels;

namespace UmlDiagramDesigner.Helpers.Adorners
{
    public class SelectionBoxAdorner : Adorner
    {
        private Point? _startPoint;
        private Point? _endPoint;
        private readonly Pen _stroke;
        private readonly SolidColorBrush _fillBrush = new SolidColorBrush(Colors.DeepSkyBlue) {Opacity = 0.2};
        private readonly CanvasViewModel _canvasViewModel;

        public SelectionBoxAdorner([NotNull] UIElement diagramCanvas, Point? startPoint, CanvasViewModel viewModel) : base(diagramCanvas)
        {
            _startPoint = startPoint;
            _stroke = new Pen(Brushes.Black, 0.8);
            _canvasViewModel = viewModel;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured) CaptureMouse();
                _endPoint = e.GetPosition(AdornedElement);
                InvalidateVisual();
            }
            else
            {
                if (IsMouseCaptured) ReleaseMouseCapture();
                RemoveFromLayer(AdornerLayer.GetAdornerLayer(AdornedElement));
            }
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured) ReleaseMouseCapture();
            var layer = AdornerLayer.GetAdornerLayer(AdornedElement);
            RemoveFromLayer(layer);
            if(SelectedRectangle != null) _canvasViewModel.SelectItemsInSelectionBoxCommand.Execute(SelectedRectangle.Value);
            if (!AdornedElement.IsFocused) AdornedElement.Focus();
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // A transparent fill over the whole render size makes the adorner hit-testable
            // everywhere, so it keeps getting mouse events outside the drawn box.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if(_startPoint != null && _endPoint != null) drawingContext.DrawRectangle(_fillBrush, _stroke, new Rect(_startPoint.Value, _endPoint.Value));
        }

        private void RemoveFromLayer(AdornerLayer layer)
        {
            layer.Remove(this);
        }

        public Rect? SelectedRectangle
        {
            get
            {
                // A click with no move leaves the end point null, so no selection runs. A Rect
                // built from two points covers a drag in any direction.
                if (_startPoint == null || _endPoint == null) return null;
                return new Rect(_startPoint.Value, _endPoint.Value);
            }
        }
    }
}
