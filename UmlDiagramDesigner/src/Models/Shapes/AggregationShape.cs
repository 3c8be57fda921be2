using System.Windows;
using System.Windows.Media;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Shapes
{
    /// <summary>
    /// A line ending in a diamond: hollow here, filled for a composition.
    /// </summary>
    public class AggregationShape : RelationshipShapeBase
    {
        public AggregationShape()
        {
            Fill = Brushes.White;
        }

        /// <summary>
        /// The diamond's tip sits on the end point and it lies along the line's last segment.
        /// </summary>
        protected override void DrawEndShape(StreamGeometryContext context, Point endShapePoint,
            RelativePosition? linePosition = null)
        {
            Vector direction;
            switch (linePosition)
            {
                case RelativePosition.OnTheRight:
                    direction = new Vector(1, 0);
                    break;
                case RelativePosition.OnTheLeft:
                    direction = new Vector(-1, 0);
                    break;
                case RelativePosition.Above:
                    direction = new Vector(0, -1);
                    break;
                case RelativePosition.Below:
                    direction = new Vector(0, 1);
                    break;
                default:
                    return;
            }

            var back = direction * EndShapeSize;
            var side = new Vector(-direction.Y, direction.X) * EndShapeSize / 4;
            context.BeginFigure(endShapePoint, true, true);
            context.LineTo(endShapePoint - back / 2 + side, true, true);
            context.LineTo(endShapePoint - back, true, true);
            context.LineTo(endShapePoint - back / 2 - side, true, true);
        }
    }
}
