/*
 * Lays out the paths of a set of associations between diagram items, grouping them first by target
 * item and then by runtime association type. The first association in each group picks the
 * handling for the whole group. If it is not connectable but can bend, every member is routed by
 * ShortestPathPathFinder from its source to its target. Otherwise the first member is routed
 * straight to its target, and each later connectable member is routed through points taken from
 * the members before it. The point distributors of all sources and targets are reset before any
 * group is routed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Models.PathFinders;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Models.Connectors
{
    public class TypeConnector : IAssociationConnector<DiagramItemViewModelBase>
    {
        public TypeConnector(IPathFinder pathFinder)
        {
            this.PathFinder = pathFinder;
            // The shortest-path finder is built here whatever finder is passed in; the setter lets
            // it be swapped afterwards.
            this.ShortestPathPathFinder = new ShortestPathPathFinder();
        }

        public IPathFinder PathFinder { get; set; }

        public IPathFinder ShortestPathPathFinder { get; set; }

        public void Connect(ICollection<IAssociation<DiagramItemViewModelBase>> associations)
        {
            // ToArray runs the grouping once, because the groups are enumerated twice: once for
            // the reset and once for routing.
            var groupsByType = GroupAssociationsByType(associations).ToArray();
            // All resets happen before any routing, so a reset for a later group cannot wipe
            // points handed out to an earlier group that shares an item.
            this.ResetAllPointProviders(groupsByType);

            foreach (var groupByType in groupsByType)
            {
                // Groups come from GroupBy, so none is empty and First cannot throw.
                var firstAssociation = groupByType.Associations.First();

                if (firstAssociation.IsConnectable == false && firstAssociation.CanBend == true)
                {
                    foreach (var association in groupByType.Associations)
                    {
                        this.ShortestPathPathFinder.SetPath(
                            this.ShortestPathPathFinder.FindPath(association.Source, association.Target), association);
                    }
                }
                else
                {
                    var firstAssociationPath = this.GetPath(firstAssociation);

                    // False marks the first association as routed to its own target rather than
                    // attached to another path.
                    firstAssociation.IsConnected = false;
                    this.PathFinder.SetPath(firstAssociationPath, firstAssociation);

                    // The list grows as members attach, so the third connectable member is routed
                    // through points of the first and second.
                    var connectableAssociations = new List<IAssociation<DiagramItemViewModelBase>> {firstAssociation};

                    // Filtering by Equals also skips any later member equal to the first one.
                    foreach (var association in groupByType.Associations.Where(a => !a.Equals(firstAssociation)))
                    {
                        // Non-connectable members go straight to their own target and are never
                        // added to the list, so later members never attach to them.
                        if (!association.IsConnectable)
                        {
                            this.PathFinder.SetPath(this.GetPath(association), association);
                        }
                        else
                        {
                            this.Attach(association, connectableAssociations);
                            connectableAssociations.Add(association);
                        }
                    }
                }
            }
        }

        private void ResetAllPointProviders(
            IEnumerable<AssociationsByTypeDTO<DiagramItemViewModelBase>> groupsByType)
        {
            foreach (var groupByType in groupsByType)
            {
                foreach (var association in groupByType.Associations)
                {
                    association.Source.PointDistributor.Reset();
                    association.Target.PointDistributor.Reset();
                }
            }
        }

        private IEnumerable<AssociationsByTypeDTO<DiagramItemViewModelBase>> GroupAssociationsByType(
            IEnumerable<IAssociation<DiagramItemViewModelBase>> associations)
        {
            // GroupBy compares targets with their own equality and keeps groups in order of first
            // appearance.
            var groupsByTarget =
                associations.GroupBy(a => a.Target).Select(g => new {g.Key, Associations = g}).ToArray();
            var output = new List<AssociationsByTypeDTO<DiagramItemViewModelBase>>();

            foreach (var groupByTarget in groupsByTarget)
            {
                output.AddRange(
                    groupByTarget.Associations.GroupBy(a => a.GetType())
                        .Select(g => new AssociationsByTypeDTO<DiagramItemViewModelBase> {Type = g.Key, Associations = g}));
            }

            return output;
        }

        /// <summary>
        /// Routes the association to the last bend point of the target association, or to the
        /// midpoint of its source and target points when it has no bend points.
        /// </summary>
        private void Attach(IAssociation<DiagramItemViewModelBase> association,
            IAssociation<DiagramItemViewModelBase> targetAssociation)
        {
            System.Windows.Point[] pathToAttach;

            if (targetAssociation.AdditionalPoints != null && targetAssociation.AdditionalPoints.Any())
            {
                pathToAttach = this.GetPath(association, targetAssociation.AdditionalPoints.Last());
                this.PathFinder.SetPath(pathToAttach, association);
            }
            else
            {
                // For example, a source point of (0,0) and a target point of (100,40) give
                // (50,20).
                var targetAssociationCenterPoints = new Point(
                    (targetAssociation.SourcePoint.X + targetAssociation.TargetPoint.X)/2,
                    (targetAssociation.SourcePoint.Y + targetAssociation.TargetPoint.Y)/2);

                pathToAttach = this.GetPath(association, targetAssociationCenterPoints);
                this.PathFinder.SetPath(pathToAttach, association);
            }

            // Set after the path so the association counts as attached to another line.
            association.IsConnected = true;
        }

        private void Attach(IAssociation<DiagramItemViewModelBase> association,
            IEnumerable<IAssociation<DiagramItemViewModelBase>> targetAssociations)
        {
            // Each target association adds all of its bend points, or just its midpoint when it
            // has none; the order follows the list.
            var additionalPoints = new List<Point>();

            foreach (var targetAssociation in targetAssociations)
            {
                if (targetAssociation.AdditionalPoints != null && targetAssociation.AdditionalPoints.Any())
                {
                    additionalPoints.AddRange(targetAssociation.AdditionalPoints);
                }
                else
                {
                    additionalPoints.Add(new Point(
                    (targetAssociation.SourcePoint.X + targetAssociation.TargetPoint.X) / 2,
                    (targetAssociation.SourcePoint.Y + targetAssociation.TargetPoint.Y) / 2));
                }
            }

            var pathToAttach = this.GetPath(association, additionalPoints.ToArray());
            this.PathFinder.SetPath(pathToAttach, association);
            // True marks the association as joined to the existing lines rather than routed to its
            // own target.
            association.IsConnected = true;
        }

        private System.Windows.Point[] GetPath(IAssociation<DiagramItemViewModelBase> first)
        {
            // The Away result chooses the false flag for FindPath; every other relative position
            // chooses true.
            return first.Source.Rectangle.CalculatePositionTo(first.Target.Rectangle)
                        == Core.Enums.RelativePosition.Away
                ? this.PathFinder.FindPath(first.Source, first.Target, false)
                : this.PathFinder.FindPath(first.Source, first.Target, true);
        }

        private System.Windows.Point[] GetPath(
            IAssociation<DiagramItemViewModelBase> first, Point targetPoint)
        {
            // The point is cast to int and wrapped in a 1x1 rectangle so it can be compared with
            // the source rectangle, like an item; fractions are truncated.
            return
                first.Source.Rectangle.CalculatePositionTo(new System.Drawing.Rectangle((int) targetPoint.X, (int) targetPoint.Y, 1, 1))
                == Core.Enums.RelativePosition.Away
                    ? this.PathFinder.FindPath(first.Source, targetPoint, false)
                    : this.PathFinder.FindPath(first.Source, targetPoint, true);
        }

        /// <summary>
        /// Unlike the other overloads, this one passes no flag and does no relative-position check.
        /// </summary>
        private System.Windows.Point[] GetPath(IAssociation<DiagramItemViewModelBase> association,
            Point[] points)
        {
            return this.PathFinder.FindPath(association.Source, points);
        }
    }
}
