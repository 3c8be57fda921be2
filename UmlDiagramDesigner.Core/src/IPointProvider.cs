/*
 * Supplies arrays of points, either all of them or only those for one relative position.
 */
using System.Windows;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Core
{
    public interface IPointProvider
    {
        Point[] GetAvailablePoints();
        Point[] GetAvailablePoints(RelativePosition position);
    }
}
