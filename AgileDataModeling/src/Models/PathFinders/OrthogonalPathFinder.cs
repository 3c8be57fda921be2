/*
 * Picks the pair of connection points, one from each candidate set, and builds the line between
 * them. A pair aligned horizontally (Y values within Tolerance) is preferred, then one aligned
 * vertically (X values within Tolerance), and among aligned pairs the closest wins. If no pair is
 * aligned, the closest pair overall comes from a ShortestPathPathFinder. Two bend points are then
 * inserted to make an elbow, with the bend direction chosen from the inherited
 * SourceToTargetPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AgileDataModeling.Helpers;

namespace AgileDataModeling.Models.PathFinders
{
    public class OrthogonalPathFinder : PathFinderBase
    {
        /// <summary>
        /// Used only for the fallback when no aligned pair exists.
        /// </summary>
        private readonly IPathFinder _shortestPathFinder = new ShortestPathPathFinder();

        private double _anglePosition = 66d;
        public double AnglePosition
        {
            get { return _anglePosition; }
            set
            {
                // Values outside 1 to 99 are ignored silently and the previous value is kept.
                if (value < 1 || value > 99) return;
                _anglePosition = value;
            }
        }

        /// <summary>
        /// Starts from the application setting. Because alignment uses a strict less-than, a
        /// Tolerance of 0 means no pair ever counts as straight.
        /// </summary>
        private int _tolerance = Properties.Settings.Default.PathFindingTolerance;
        public int Tolerance
        {
            get { return _tolerance; }
            set
            {
                if (value < 0) return;
                _tolerance = value;
            }
        }

        private int _effort = Properties.Settings.Default.PathFindingEffort;

        public int Effort
        {
            get { return _effort; }
            set { _effort = value; }
        }
        /// <summary>
        /// Takes the two endpoints of the closest pair and turns them into a four-point elbow, or
        /// leaves a two-point line when SourceToTargetPosition is null.
        /// </summary>
        private Point[] FindClosestPathWithRightAngle(Point[] setA, Point[] setB)
        {
            Point[] path = _shortestPathFinder.FindPath(setA, setB);
            var res = new List<Point>
            {
                path[0],
                path[1]
            };
            AddRightAngle(res);
            return res.ToArray();
        }

        /// <summary>
        /// The list is edited in place. Fewer than one point throws an ArgumentException.
        /// </summary>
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
                // Horizontal, then vertical, then horizontal, with the bend at the midpoint in X.
                // From (0,0) to (100,50), inserting (50,0) and then (50,50) gives
                // (0,0),(50,0),(50,50),(100,50).
                case RelativePosition.OnTheLeft:
                    straightPath.Insert(1, new Point((straightPath[0].X + straightPath[1].X) / 2, straightPath[0].Y));
                    straightPath.Insert(2, new Point(straightPath[1].X, straightPath[2].Y));
                    break;
                case RelativePosition.OnTheRight:
                    straightPath.Insert(1, new Point((straightPath[0].X + straightPath[1].X) / 2, straightPath[0].Y));
                    straightPath.Insert(2, new Point(straightPath[1].X, straightPath[2].Y));
                    break;
                // Vertical, then horizontal, then vertical, with the bend at the midpoint in Y.
                // From (0,0) to (100,50), inserting (0,25) and then (100,25) gives
                // (0,0),(0,25),(100,25),(100,50).
                case RelativePosition.Above:
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[2].X, straightPath[1].Y));
                    break;
                case RelativePosition.Below:
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[2].X, straightPath[1].Y));
                    break;
                case RelativePosition.Away:
                    straightPath.Insert(1, new Point(straightPath[0].X, (straightPath[0].Y + straightPath[1].Y) / 2));
                    straightPath.Insert(2, new Point(straightPath[2].X, straightPath[1].Y));
                    break;
                // With no known relative position the path stays as a straight line between the
                // two endpoints.
                case null:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the aligned pair with the smallest distance, or null if no pair is aligned.
        /// Because of the strict comparison, the first pair found wins a tie.
        /// </summary>
        private Tuple<Point, Point> FindClosestStraightTuple(Point[] setA, Point[] setB, bool horizontal)
        {
            var tuples = GetStraightTuples(setA, setB, horizontal);
            if (!tuples.Any()) return null;

            var d = tuples
                .GroupBy(point => point.Item1)
                .Select(g => new { g.Key, Neighbours = g })
                .ToArray();

            double min = double.MaxValue;
            Tuple<Point, Point> tuple = null;

            foreach (var f in d)
            {
                foreach (Tuple<Point, Point> neighbour in f.Neighbours)
                {
                    double var = neighbour.Item1.CalculateDistance(neighbour.Item2);
                    if (var < min)
                    {
                        min = var;
                        tuple = new Tuple<Point, Point>(neighbour.Item1, neighbour.Item2);
                    }
                }
            }

            return tuple;
        }

        /// <summary>
        /// Builds every pair from setA and setB that lines up within Tolerance, testing all
        /// combinations.
        /// </summary>
        private ICollection<Tuple<Point, Point>> GetStraightTuples(Point[] setA, Point[] setB, bool horizontal)
        {
            var tuples = new List<Tuple<Point, Point>>();
            foreach (Point pointA in setA)
            {
                tuples.AddRange(
                    setB
                        .Where(pointB =>
                        {
                            // For a vertical line the X values must match. For a horizontal line
                            // the Y values must match; with Tolerance 5, (10,100) and (200,103)
                            // qualify because |3| < 5.
                            if (!horizontal)
                                return Math.Abs(pointB.X - pointA.X) < Tolerance;

                            return Math.Abs(pointB.Y - pointA.Y) < Tolerance;
                        })
                        .Select(pointB => new Tuple<Point, Point>(pointA, pointB)));
            }
            return tuples;
        }

        /// <summary>
        /// Same preference as the two-argument FindPath: horizontal, then vertical, then the elbow
        /// fallback.
        /// </summary>
        private Point[] FindClosestStraightPath(Point[] setA, Point[] setB)
        {
            Tuple<Point, Point> tuple = FindClosestStraightTuple(setA, setB, true);
            if (tuple != null)
            {
                return new[] { tuple.Item1, tuple.Item2 };
            }
            Tuple<Point, Point> tupVert = FindClosestStraightTuple(setA, setB, false);
            if (tupVert != null)
            {
                return new[] { tupVert.Item1, tupVert.Item2 };
            }

            return FindClosestPathWithRightAngle(setA, setB);
        }

        public override Point[] FindPath(Point[] setA, Point[] setB)
        {
            Tuple<Point, Point> tuple = FindClosestStraightTuple(setA, setB, true);
            Tuple<Point, Point> tupVert = FindClosestStraightTuple(setA, setB, false);
            if (tuple == null && tupVert == null)
            {
                return FindClosestPathWithRightAngle(setA, setB);
            }
            // Both searches have already run, and the horizontal pair wins whenever one exists.
            return tuple == null ?
                new[] { tupVert.Item1, tupVert.Item2 } :
                new[] { tuple.Item1, tuple.Item2 };
        }

        /// <summary>
        /// When the caller says a straight line is impossible, the aligned-pair search is skipped
        /// entirely.
        /// </summary>
        public override Point[] FindPath(Point[] setA, Point[] setB, bool straightLinePossible)
        {
            if (!straightLinePossible)
                return FindClosestPathWithRightAngle(setA, setB);

            return FindClosestStraightPath(setA, setB);
        }
    }
}
