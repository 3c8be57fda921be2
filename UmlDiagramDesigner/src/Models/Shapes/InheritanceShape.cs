/*
 * Draws a UML inheritance as a line ending in a hollow triangle whose size follows EndShapeSize.
 * The constructor sets a 20-unit end size, a transparent fill and empty labels. DrawEndShape picks
 * one of four helpers from the given side, and null or Away adds no triangle. Each helper gets the
 * side length from CalculateTriangleSide, lays a base through the end point and puts the apex one
 * side length away.
 */
using System;
using System.Windows;
using System.Windows.Media;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Shapes
{
    public class InheritanceShape : RelationshipShapeBase
    {
        public InheritanceShape()
        {
            // This value feeds CalculateTriangleSide: 20 / sin 60° gives a side of about 23.09.
            EndShapeSize = 20;
            // The figures below are started as filled, so a transparent fill keeps the triangle
            // looking hollow.
            Fill = Brushes.Transparent;

            SourceText = string.Empty;
            TargetText = string.Empty;
        }

        /// <summary>
        /// Uses the law of sines, with 90° opposite the side and 60° opposite EndShapeSize: side =
        /// EndShapeSize·sin 90° / sin 60°. So 20 gives about 23.09, and 0 gives 0.
        /// </summary>
        private double CalculateTriangleSide()
        {
            var sinThetaC = Math.Sin(Math.PI/2);
            var sinThetaA = Math.Sin(Math.PI/3);
            var result = (EndShapeSize*sinThetaC)/sinThetaA;

            return result;
        }

        protected override void DrawEndShape(StreamGeometryContext context, Point endShapePoint,
            RelativePosition? linePosition = null)
        {
            // Null or Away adds no triangle; any enum value not listed throws.
            switch (linePosition)
            {
                case null:
                case RelativePosition.Away:
                    break;
                case RelativePosition.OnTheRight:
                    DrawRightTriangle(context, endShapePoint);
                    break;
                case RelativePosition.OnTheLeft:
                    DrawLeftTriangle(context, endShapePoint);
                    break;
                case RelativePosition.Above:
                    DrawTopTriangle(context, endShapePoint);
                    break;
                case RelativePosition.Below:
                    DrawBottomTriangle(context, endShapePoint);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The base is vertical through endShapePoint and the apex lies triangleSide to the left.
        /// With end (100,50) and a side of 23.09, the points are (100,38.45), the apex (76.91,50)
        /// and (100,61.55).
        /// </summary>
        private void DrawLeftTriangle(StreamGeometryContext context, Point endShapePoint)
        {
            // shape points
            var triangleSide = CalculateTriangleSide();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X, point1.Y - triangleSide/2);
            var point3 = new Point(point2.X - triangleSide, point1.Y);
            // point3.Y equals point1.Y, so this point is half a side below the end point,
            // mirroring point2.
            var point4 = new Point(point1.X, point3.Y + triangleSide/2);

            // The figure is filled but not closed automatically; the final LineTo back to point1
            // closes the outline.
            context.BeginFigure(point1, true, false);
            context.LineTo(point2, true, true);
            context.LineTo(point3, true, true);
            context.LineTo(point4, true, true);
            context.LineTo(point1, true, true);
        }

        /// <summary>
        /// Same vertical base as the left triangle, with the apex triangleSide to the right.
        /// </summary>
        private void DrawRightTriangle(StreamGeometryContext context, Point endShapePoint)
        {
            // shape points
            var triangleSide = CalculateTriangleSide();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X, point1.Y - triangleSide/2);
            var point3 = new Point(point2.X + triangleSide, point1.Y);
            var point4 = new Point(point1.X, point3.Y + triangleSide/2);

            context.BeginFigure(point1, true, false);
            context.LineTo(point2, true, true);
            context.LineTo(point3, true, true);
            context.LineTo(point4, true, true);
            context.LineTo(point1, true, true);
        }

        /// <summary>
        /// The base is horizontal through the end point; the apex at Y - triangleSide is above it
        /// because WPF y grows downward.
        /// </summary>
        private void DrawTopTriangle(StreamGeometryContext context, Point endShapePoint)
        {
            var triangleSide = CalculateTriangleSide();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X - triangleSide/2, point1.Y);
            var point3 = new Point(point1.X, point1.Y - triangleSide);
            var point4 = new Point(point1.X + triangleSide/2, point1.Y);

            context.BeginFigure(point1, true, false);
            context.LineTo(point2, true, true);
            context.LineTo(point3, true, true);
            context.LineTo(point4, true, true);
            context.LineTo(point1, true, true);
        }

        /// <summary>
        /// The apex at Y + triangleSide lies below the horizontal base.
        /// </summary>
        private void DrawBottomTriangle(StreamGeometryContext context, Point endShapePoint)
        {
            var triangleSide = CalculateTriangleSide();
            var point1 = endShapePoint;
            var point2 = new Point(point1.X - triangleSide/2, point1.Y);
            var point3 = new Point(point1.X, point1.Y + triangleSide);
            var point4 = new Point(point1.X + triangleSide/2, point1.Y);

            context.BeginFigure(point1, true, false);
            context.LineTo(point2, true, true);
            context.LineTo(point3, true, true);
            context.LineTo(point4, true, true);
            context.LineTo(point1, true, true);
        }
    }
}
