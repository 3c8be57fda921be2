/*
 * Draws a UML dependency as a dashed line ending in an open arrowhead. The constructor sets the
 * dash pattern, a zero end-shape size and empty labels. DrawEndShape overrides the base hook and
 * reads the given side to pick one of four helpers. Each helper adds two strokes that meet at the
 * end point, sized by CalculateTriangleSideLength. OnMouseLeave puts the stroke back to black at
 * thickness 2.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Shapes
{
    public class DependencyShape : RelationshipShapeBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DependencyShape()
        {
            // The arrowhead below does not read this value; its size comes from the fixed 20
            // inside CalculateTriangleSideLength.
            EndShapeSize = 0;

            // A dash pattern of 4 on and 4 off, in multiples of the stroke thickness, gives the
            // dashed line.
            StrokeDashArray = new DoubleCollection(new double[] { 4, 4 });

            // Labels start as empty strings rather than null.
            SourceText = string.Empty;
            MiddleText = string.Empty;
            TargetText = string.Empty;
        }

        protected override void DrawEndShape(StreamGeometryContext context, Point endShapePoint,
            RelativePosition? linePosition = null)
        {
            // A null or Away position adds nothing, so the line ends without an arrowhead; any
            // enum value not listed throws.
            switch (linePosition)
            {
                case null:
                case RelativePosition.Away:
                    break;
                case RelativePosition.OnTheRight:
                    DrawRightArrow(context, endShapePoint);
                    break;
                case RelativePosition.OnTheLeft:
                    DrawLeftArrow(context, endShapePoint);
                    break;
                case RelativePosition.Above:
                    DrawTopArrow(context, endShapePoint);
                    break;
                case RelativePosition.Below:
                    DrawBottomArrow(context, endShapePoint);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("linePosition");
            }
        }

        /// <summary>
        /// The arrow points right: the tip is at endShapePoint and the wings sit sideLength to the
        /// left, half of it above and half below. With tip (100,50) and a side of about 23.09, the
        /// wings are (76.91,38.45) and (76.91,61.55).
        /// </summary>
        private void DrawRightArrow(StreamGeometryContext context, Point endShapePoint)
        {
            var sideLength = CalculateTriangleSideLength();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X - sideLength, point1.Y - sideLength / 2);
            var point3 = new Point(point1.X - sideLength, point1.Y + sideLength / 2);

            context.BeginFigure(point1, true, true);
            context.LineTo(point2, true, true);
            // Returning to the tip before drawing to the second wing gives two strokes from the
            // tip, so the wing ends are not joined by a third edge.
            context.LineTo(point1, true, true);
            context.LineTo(point3, true, true);
        }

        private void DrawLeftArrow(StreamGeometryContext context, Point endShapePoint)
        {
            var sideLength = CalculateTriangleSideLength();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X + sideLength, point1.Y - sideLength / 2);
            var point3 = new Point(point1.X + sideLength, point1.Y + sideLength / 2);

            context.BeginFigure(point1, true, true);
            context.LineTo(point2, true, true);
            context.LineTo(point1, true, true);
            context.LineTo(point3, true, true);
        }

        /// <summary>
        /// The arrow points up: WPF y grows downward, so wings at Y + sideLength sit below the tip.
        /// </summary>
        private void DrawTopArrow(StreamGeometryContext context, Point endShapePoint)
        {
            var sideLength = CalculateTriangleSideLength();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X - sideLength / 2, point1.Y + sideLength);
            var point3 = new Point(point1.X + sideLength / 2, point1.Y + sideLength);

            context.BeginFigure(point1, true, true);
            context.LineTo(point2, true, true);
            context.LineTo(point1, true, true);
            context.LineTo(point3, true, true);
        }

        /// <summary>
        /// This mirrors the top arrow, with the wings above the tip, so the arrow points down.
        /// </summary>
        private void DrawBottomArrow(StreamGeometryContext context, Point endShapePoint)
        {
            var sideLength = CalculateTriangleSideLength();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X - sideLength / 2, point1.Y - sideLength);
            var point3 = new Point(point1.X + sideLength / 2, point1.Y - sideLength);

            context.BeginFigure(point1, true, true);
            context.LineTo(point2, true, true);
            context.LineTo(point1, true, true);
            context.LineTo(point3, true, true);
        }

        /// <summary>
        /// Calculates a side length
        /// </summary>
        private double CalculateTriangleSideLength()
        {
            // the triangle angles are Math.PI/2, Math.PI/3 and a third angle of 180-(90+60)=30 degrees=Math.PI/6 radians
            // side length of triangle via law of sines
            return 20*Math.Sin(Math.PI/2)/
                   Math.Sin(Math.PI/3);
        }

        /// <summary>
        /// Called when mouse leaves the element
        /// </summary>
        protected override void OnMouseLeave(object sender, MouseEventArgs mouseEventArgs)
        {
            // Leaving the element always restores a black stroke of thickness 2, whatever it was
            // before.
            Stroke = Brushes.Black;
            StrokeThickness = 2;
        }
    }
}
