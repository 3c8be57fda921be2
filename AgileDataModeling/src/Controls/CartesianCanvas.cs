/*
 * Draws children on a y-up plane centred on the canvas, because every size change rebuilds the
 * RenderTransform from the current ActualWidth and ActualHeight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace AgileDataModeling.Controls
{
    public class CartesianCanvas : Canvas
    {
        public CartesianCanvas()
        {
            SizeChanged += (sender, args) => SetCoordinateSystem(-ActualWidth / 2, ActualWidth / 2, -ActualHeight / 2, ActualHeight / 2);
        }
        /// <summary>
        /// Translates first, then scales, and the negative y scale flips the axis. On a 200×100
        /// canvas the size handler gives translate (100, -50) and scale (1, -1), so (0,0) draws at
        /// (100, 50).
        /// </summary>
        public Canvas SetCoordinateSystem(double xMin, double xMax, double yMin, double yMax)
        {
            double width = xMax - xMin;
            double height = yMax - yMin;
            double x = -xMin;
            double y = height + yMin;

            TransformGroup group = new TransformGroup();
            group.Children.Add(new TranslateTransform(x, -y));
            group.Children.Add(new ScaleTransform(ActualWidth / width, ActualHeight / -height));
            RenderTransform = group;
            return this;
        }
    }
}
