/*
 * Chooses a connector route between two sets of candidate anchor points. It prefers a two-point
 * straight segment when some pair lines up horizontally or vertically within Tolerance pixels.
 * Otherwise it takes the nearest pair from ShortestPathPathFinder and inserts two bends so the
 * route runs in axis-aligned legs. The bend layout depends on SourceToTargetPosition; when that is
 * null, the nearest pair is returned without bends. Tolerance and Effort start from application
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Helpers;

namespace UmlDiagramDesigner.Models.PathFinders
{
    public class OrthogonalPathFinder : PathFinderBase
    {
        private readonly IPathFinder _shortestPathFinder = new ShortestPathPathFinder();
        private double _anglePosition = 66;

        private int _tolerance = Properties.Settings.Default.PathFindingTolerance;

        private int _effort = Properties.Settings.Default.PathFindingEffort;

        /// <summary>
        /// Allowed position of the angle between source and target positions: from 1% - 99%
        /// </summary>
        public double AnglePosition
        {
            get { return _anglePosition; }
            set
            {
                // Values outside 1–99 are ignored silently, and the previous value is kept.
                if (value < 1 || value > 99)
                    return;

                _anglePosition = value;
            }
        }

        /// <summary>
        /// Amount of pixel tolerance in which we assume two points to have the same Y or X coordinate
        /// </summary>
        public int Tolerance
        {
            get { return _tolerance; }
            set
            {
                // Negative values are ignored. Zero is accepted, but the strict < test below then
                // never matches, so no straight segment is ever found.
                if (value < 0)
                    return;

                _tolerance = value;
            }
        }

        /// <summary>
        /// Amount of recursive calls to custom pathfinding.
        /// </summary>
        /// <remarks>NOTE: Currently unused.</remarks>
        public int Effort
        {
            get { return _effort; }
            set { _effort = value; }
        }

        private Point[] FindClosestPathWithRightAngle(Point[] setA, Point[] setB)
        {
            // path[0] comes from setA and path[1] from setB. If either set is empty, both are
            // default (0,0) points.
            var path = _shortestPathFinder.FindPath(setA, setB);
            var newPath = new List<Point> {
                path[0],
                path[1]
            };
            AddRightAngle(newPath);
            return newPath.ToArray();
        }

        private void AddRightAngle(IList<Point> straightPath)
        {
            if (straightPath.Count < 1)
                throw new ArgumentException("straightPath");

            if (straightPath.Count > 2)
            {
                for (var i = 1; i < straightPath.Count - 1; i++)
                    straightPath.RemoveAt(i);
            }

            switch (SourceToTargetPosition)
            {
                case null:
                    return;
                case RelativePosition.OnTheLeft:
                    // Horizontal-vertical-horizontal route with the vertical leg at the midpoint
                    // X. Start (0,0) and end (100,50) give (0,0)→(50,0)→(50,50)→(100,50). After
                    // the first insert, index 2 is the original end point.
                    straightPath.Insert(1, new Point((straightPath[0].X + straightPath[1].X) / 2, straightPath[0].Y));
                    straightPath.Insert(2, new Point(straightPath[1].X, straightPath[2].Y));
                    return;
                case RelativePosition.OnTheRight:
                    straightPath.Insert(1, new Point((straightPath[0].X + straightPath[1].X) / 2, straightPath[0].Y));
                    straightPath.Insert(2, new Point(straightPath[1].X, straightPath[2].Y));
                    return;
                case RelativePosition.Above:
                    // Vertical-horizontal-vertical route with the horizontal leg at the midpoint
                    // Y. Start (0,0) and end (100,50) give (0,0)→(0,25)→(100,25)→(100,50).
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[2].X, straightPath[1].Y));
                    return;
                case RelativePosition.Below:
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[2].X, straightPath[1].Y));
                    return;
                case RelativePosition.Away:
                    // The first bend is at the midpoint Y under the start, and the second takes
                    // the start X and end Y. Start (0,0) and end (100,50) give
                    // (0,0)→(0,25)→(0,50)→(100,50).
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[1].X, straightPath[2].Y));
                    return;
            }

            // Reached only for a RelativePosition value that no case lists.
            throw new ArgumentOutOfRangeException();
        }

        private Tuple<Point, Point> FindClosestStraightTuple(Point[] setA, Point[] setB, bool horizontal)
        {
            var straightTuples = GetStraightTuples(setA, setB, horizontal);

            if (!straightTuples.Any())
                return null;

            // Every tuple in every group is compared. Only a strictly shorter distance replaces
            // the best, so on a tie the pair found first in setA order wins.
            var groups = straightTuples.GroupBy(point => point.Item1).Select(g => new { Origin = g.Key, Neighbours = g }).ToArray();

            var distance = double.MaxValue;
            Tuple<Point, Point> shortestStraightPath = null;
            foreach (var group in groups)
            {
                foreach (var neighbour in group.Neighbours)
                {
                    var tmpDistance = neighbour.Item1.CalculateDistance(neighbour.Item2);
                    if (tmpDistance >= distance)
                        continue;

                    distance = tmpDistance;
                    shortestStraightPath = new Tuple<Point, Point>(neighbour.Item1, neighbour.Item2);
                }
            }
            return shortestStraightPath;
        }

        private ICollection<Tuple<Point, Point>> GetStraightTuples(Point[] setA, Point[] setB, bool horizontal)
        {
            var points = new List<Tuple<Point, Point>>();
            foreach (var pointA in setA)
            {
                points.AddRange(
                    setB
                    .Where(pointB => horizontal && Math.Abs(pointB.Y - pointA.Y) < Tolerance || !horizontal && Math.Abs(pointB.X - pointA.X) < Tolerance)
                    .Select(pointB => new Tuple<Point, Point>(pointA, pointB))
                );
            }
            return points;
        }

        private Point[] FindClosestStraightPath(Point[] setA, Point[] setB)
        {
            // Straight Horizontal
            var straightHorizontalTuple = FindClosestStraightTuple(setA, setB, true);

            if (straightHorizontalTuple != null)
                return new[] { straightHorizontalTuple.Item1, straightHorizontalTuple.Item2 };

            // Straight Vertical
            var straightVerticalTuple = FindClosestStraightTuple(setA, setB, false);

            if (straightVerticalTuple != null)
                return new[] { straightVerticalTuple.Item1, straightVerticalTuple.Item2 };

            // Corners
            return FindClosestPathWithRightAngle(setA, setB);
        }

        public override Point[] FindPath(Point[] setA, Point[] setB)
        {
            var horizontalTuple = FindClosestStraightTuple(setA, setB, true);
            var verticalTuple = FindClosestStraightTuple(setA, setB, false);

            if (horizontalTuple == null && verticalTuple == null)
                return FindClosestPathWithRightAngle(setA, setB);

            // When both alignments exist, the horizontal pair is returned, matching the order in
            // FindClosestStraightPath.
            return horizontalTuple == null ? new[] { verticalTuple.Item1, verticalTuple.Item2 } : new[] { horizontalTuple.Item1, horizontalTuple.Item2 };
        }

        public override Point[] FindPath(Point[] setA, Point[] setB, bool straightLinePossible)
        {
            // A false flag skips the alignment search entirely and always goes to the bent route.
            if (!straightLinePossible)
                return FindClosestPathWithRightAngle(setA, setB);

            return FindClosestStraightPath(setA, setB);
        }
    }
}
