/*
 * Draws a diagram relationship as a WPF shape: a polyline from (X1, Y1) through AdditionalPoints
 * to (X2, Y2), a marker at the end that each subclass supplies through DrawEndShape, and up to
 * three texts. DefiningGeometry builds the line and asks the subclass for its marker, passing the
 * direction of the last segment found by GetEndPosition. OnRender lets the base class stroke and
 * fill that geometry, then writes the source text at the start point, the middle text at the
 * midpoint of the middle segment and the target text at the end point. Every dependency property
 * re-measures and re-renders on change.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Shapes
{
    /// <summary>
    /// A relationship's line from (X1, Y1) through the AdditionalPoints to (X2, Y2), the marker a
    /// kind draws at its end, and the source, middle and target texts.
    /// </summary>
    public abstract class RelationshipShapeBase : Shape
    {
        /// <summary>
        /// Any change to a property registered with these options re-measures and re-renders the
        /// shape.
        /// </summary>
        private const FrameworkPropertyMetadataOptions Redraw =
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender;

        /// <summary>
        /// The four end coordinates default to zero.
        /// </summary>
        public static readonly DependencyProperty X1Property = DependencyProperty.Register(nameof(X1), typeof(double),
            typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(0d, Redraw));

        public static readonly DependencyProperty Y1Property = DependencyProperty.Register(nameof(Y1), typeof(double),
            typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(0d, Redraw));

        public static readonly DependencyProperty X2Property = DependencyProperty.Register(nameof(X2), typeof(double),
            typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(0d, Redraw));

        public static readonly DependencyProperty Y2Property = DependencyProperty.Register(nameof(Y2), typeof(double),
            typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(0d, Redraw));

        /// <summary>
        /// A redraw follows only when a new sequence is assigned, since the property sees the
        /// reference change, not edits inside the sequence.
        /// </summary>
        public static readonly DependencyProperty AdditionalPointsProperty = DependencyProperty.Register(
            nameof(AdditionalPoints), typeof(IEnumerable<Point>), typeof(RelationshipShapeBase),
            new FrameworkPropertyMetadata(null, Redraw));

        public static readonly DependencyProperty SourceTextProperty = DependencyProperty.Register(nameof(SourceText),
            typeof(string), typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(string.Empty, Redraw));

        public static readonly DependencyProperty MiddleTextProperty = DependencyProperty.Register(nameof(MiddleText),
            typeof(string), typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(string.Empty, Redraw));

        public static readonly DependencyProperty TargetTextProperty = DependencyProperty.Register(nameof(TargetText),
            typeof(string), typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(string.Empty, Redraw));

        /// <summary>
        /// Text size in device-independent units, twelve by default.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(nameof(FontSize),
            typeof(double), typeof(RelationshipShapeBase), new FrameworkPropertyMetadata(12d, Redraw));

        /// <summary>
        /// The stroke turns royal blue under the mouse and back to black on leaving, through a
        /// virtual handler subclasses can replace.
        /// </summary>
        protected RelationshipShapeBase()
        {
            Stroke = Brushes.Black;
            StrokeThickness = 2;
            MouseEnter += (sender, args) => Stroke = Brushes.RoyalBlue;
            MouseLeave += OnMouseLeave;
        }

        public double X1
        {
            get { return (double)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        public double Y1
        {
            get { return (double)GetValue(Y1Property); }
            set { SetValue(Y1Property, value); }
        }

        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        public double Y2
        {
            get { return (double)GetValue(Y2Property); }
            set { SetValue(Y2Property, value); }
        }

        public IEnumerable<Point> AdditionalPoints
        {
            get { return (IEnumerable<Point>)GetValue(AdditionalPointsProperty); }
            set { SetValue(AdditionalPointsProperty, value); }
        }

        public string SourceText
        {
            get { return (string)GetValue(SourceTextProperty); }
            set { SetValue(SourceTextProperty, value); }
        }

        public string MiddleText
        {
            get { return (string)GetValue(MiddleTextProperty); }
            set { SetValue(MiddleTextProperty, value); }
        }

        public string TargetText
        {
            get { return (string)GetValue(TargetTextProperty); }
            set { SetValue(TargetTextProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Size of the marker drawn at the end of the line.
        /// </summary>
        public double EndShapeSize { get; set; } = 20;

        /// <summary>
        /// Always holds at least the start and end points, with the bends between them in order.
        /// </summary>
        private Point[] LinePoints
        {
            get
            {
                var points = new List<Point> { new Point(X1, Y1) };
                if (AdditionalPoints != null)
                    points.AddRange(AdditionalPoints);
                points.Add(new Point(X2, Y2));
                return points.ToArray();
            }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var points = LinePoints;
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    // The line figure is neither filled nor closed, so Fill reaches only figures
                    // the marker opens as filled, such as the diamond.
                    context.BeginFigure(points[0], false, false);
                    context.PolyLineTo(points.Skip(1).ToList(), true, true);
                    // The marker goes into the same geometry, placed by the direction of the final
                    // segment.
                    DrawEndShape(context, points[points.Length - 1],
                        GetEndPosition(points[points.Length - 2], points[points.Length - 1]));
                }
                // Freezing makes the geometry read-only, as a value WPF can reuse while drawing.
                geometry.Freeze();
                return geometry;
            }
        }

        /// <summary>
        /// Where the line's end lies from the point before it, along the longer axis.
        /// </summary>
        private static RelativePosition GetEndPosition(Point before, Point end)
        {
            // Example: from (0, 0) to (30, 10), dx 30 is at least dy 10, so the end lies
            // OnTheRight; a tie also counts as horizontal.
            var dx = end.X - before.X;
            var dy = end.Y - before.Y;
            // A zero-length last segment gives Away, for which AggregationShape draws no diamond.
            if (dx == 0 && dy == 0)
                return RelativePosition.Away;
            if (System.Math.Abs(dx) >= System.Math.Abs(dy))
                return dx > 0 ? RelativePosition.OnTheRight : RelativePosition.OnTheLeft;
            return dy > 0 ? RelativePosition.Below : RelativePosition.Above;
        }

        /// <summary>
        /// Draws the kind's marker at the end of the line.
        /// </summary>
        protected abstract void DrawEndShape(StreamGeometryContext context, Point endShapePoint,
            RelativePosition? linePosition = null);

        protected virtual void OnMouseLeave(object sender, MouseEventArgs mouseEventArgs)
        {
            Stroke = Brushes.Black;
        }

        /// <summary>
        /// The base class draws the geometry first, so the texts are painted on top of the line.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var points = LinePoints;
            // Example: four points give middle 2, so the middle text sits halfway between points 1
            // and 2; two points give the line's own midpoint.
            var middle = points.Length / 2;
            DrawText(drawingContext, SourceText, points[0]);
            DrawText(drawingContext, MiddleText, new Point((points[middle - 1].X + points[middle].X) / 2,
                (points[middle - 1].Y + points[middle].Y) / 2));
            DrawText(drawingContext, TargetText, points[points.Length - 1]);
        }

        private void DrawText(DrawingContext drawingContext, string text, Point point)
        {
            // Null or empty text draws nothing.
            if (string.IsNullOrEmpty(text))
                return;

            // PixelsPerDip comes from the shape's current DPI so the text stays sharp on scaled
            // displays.
            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), FontSize, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            // The text's bottom sits two units above the anchor point and its left edge four units
            // to the right.
            drawingContext.DrawText(formattedText, new Point(point.X + 4, point.Y - formattedText.Height - 2));
        }
    }
}
