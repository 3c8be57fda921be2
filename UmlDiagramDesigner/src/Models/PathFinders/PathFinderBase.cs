using System.Linq;
using System.Windows;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Models.PathFinders
{
    /// <summary>
    /// Turns items into candidate points for the point-set search of a concrete path finder: each
    /// item offers the points of its side that faces the other end.
    /// </summary>
    public abstract class PathFinderBase : IPathFinder
    {
        /// <summary>
        /// Where the source of the last search lies relative to its target; null for a search
        /// between bare point sets.
        /// </summary>
        protected RelativePosition? SourceToTargetPosition { get; private set; }

        public abstract Point[] FindPath(Point[] setA, Point[] setB);

        public abstract Point[] FindPath(Point[] setA, Point[] setB, bool straightLinePossible);

        public Point[] FindPath(DiagramItemViewModelBase source, DiagramItemViewModelBase target, bool straightLinePossible = true)
        {
            SourceToTargetPosition = source.Rectangle.CalculatePositionTo(target.Rectangle);
            var targetPosition = target.Rectangle.CalculatePositionTo(source.Rectangle);

            return FindPath(source.GetAvailablePoints(SourceToTargetPosition.Value),
                target.GetAvailablePoints(targetPosition), straightLinePossible);
        }

        public Point[] FindPath(DiagramItemViewModelBase source, Point target, bool straightLinePossible)
        {
            return FindPath(source, new[] { target }, straightLinePossible);
        }

        public Point[] FindPath(DiagramItemViewModelBase source, Point[] targets)
        {
            return FindPath(source, targets, true);
        }

        private Point[] FindPath(DiagramItemViewModelBase source, Point[] targets, bool straightLinePossible)
        {
            // The targets are seen as the smallest rectangle that holds them all.
            var left = (int)targets.Min(p => p.X);
            var top = (int)targets.Min(p => p.Y);
            var bounds = new System.Drawing.Rectangle(left, top,
                (int)targets.Max(p => p.X) - left + 1, (int)targets.Max(p => p.Y) - top + 1);
            SourceToTargetPosition = source.Rectangle.CalculatePositionTo(bounds);

            return FindPath(source.GetAvailablePoints(SourceToTargetPosition.Value), targets, straightLinePossible);
        }

        /// <summary>
        /// The first point becomes the source point, the last the target point, and those between
        /// the bends.
        /// </summary>
        public void SetPath(Point[] path, IAssociation<DiagramItemViewModelBase> association)
        {
            association.SourcePoint = path.First();
            association.TargetPoint = path.Last();
            association.AdditionalPoints = path.Skip(1).Take(path.Length - 2).ToList();
        }
    }
}
