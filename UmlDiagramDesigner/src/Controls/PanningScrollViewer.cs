/*
 * Turns a scroll viewer into a drag-to-pan surface. A mouse press records the pointer position and
 * the current scroll offsets, then captures the mouse. While capture lasts, each move scrolls by
 * the distance dragged from that anchor, and releasing the button ends the drag. The base handlers
 * still run after each step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UmlDiagramDesigner.Controls
{
    public class PanningScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Pointer position at press time. Each move measures its delta from this point, not from
        /// the previous move.
        /// </summary>
        private Point scrollStartPoint;
        private Point scrollStartOffset;

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (IsMouseOver)
            {
                scrollStartPoint = e.GetPosition(this);
                scrollStartOffset.X = this.HorizontalOffset;
                scrollStartOffset.Y = this.VerticalOffset;

                // ScrollAll is shown only when the content is larger than the viewport on at least
                // one axis; otherwise the cursor stays an arrow.
                this.Cursor = ((this.ExtentWidth > this.ViewportWidth) || (this.ExtentHeight > this.ViewportHeight)) ?
                    Cursors.ScrollAll : Cursors.Arrow;

                // Capture keeps move events arriving after the pointer leaves the control.
                // IsMouseCaptured then serves as the dragging flag that the move and up handlers
                // test.
                this.CaptureMouse();
            }

            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                Point currentPoint = e.GetPosition(this);
                // Both branches of each axis reduce to start minus current. Dragging from X=100 to
                // X=130 gives -30, so the offset drops by 30 and the content follows the pointer.
                Point delta = new Point(
                    currentPoint.X > this.scrollStartPoint.X ? -(currentPoint.X - this.scrollStartPoint.X) : (this.scrollStartPoint.X - currentPoint.X),
                    currentPoint.Y > this.scrollStartPoint.Y ? -(currentPoint.Y - this.scrollStartPoint.Y) : (this.scrollStartPoint.Y - currentPoint.Y));

                this.ScrollToHorizontalOffset(this.scrollStartOffset.X + delta.X);
                this.ScrollToVerticalOffset(this.scrollStartOffset.Y + delta.Y);
            }

            base.OnPreviewMouseMove(e);
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                this.Cursor = Cursors.Arrow;
                this.ReleaseMouseCapture();
            }

            base.OnPreviewMouseUp(e);
        }

        // ReSharper disable once EmptyConstructor
        public PanningScrollViewer()
        {

        }
    }
}
