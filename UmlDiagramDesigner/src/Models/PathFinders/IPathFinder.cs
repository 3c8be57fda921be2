using System.Windows;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Models.PathFinders
{
    /// <summary>
    /// Finds a line's points, from its source point through its bends to its target point.
    /// </summary>
    public interface IPathFinder
    {
        Point[] FindPath(Point[] setA, Point[] setB);

        Point[] FindPath(Point[] setA, Point[] setB, bool straightLinePossible);

        Point[] FindPath(DiagramItemViewModelBase source, DiagramItemViewModelBase target, bool straightLinePossible = true);

        Point[] FindPath(DiagramItemViewModelBase source, Point target, bool straightLinePossible);

        Point[] FindPath(DiagramItemViewModelBase source, Point[] targets);

        void SetPath(Point[] path, IAssociation<DiagramItemViewModelBase> association);
    }
}
