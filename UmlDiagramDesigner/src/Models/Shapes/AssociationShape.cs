using System.Windows;
using System.Windows.Media;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Shapes
{
    /// <summary>
    /// A plain line with its multiplicities and label.
    /// </summary>
    public class AssociationShape : RelationshipShapeBase
    {
        protected override void DrawEndShape(StreamGeometryContext context, Point endShapePoint,
            RelativePosition? linePosition = null)
        {
        }
    }
}
