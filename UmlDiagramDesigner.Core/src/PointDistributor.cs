/*
 * Hands out points on four sides (above, below, left, right), giving each pooled point once until
 * the pools are refilled. Reset asks the point provider for each side's points and stores them as
 * fresh pools. GetPoint then takes the first remaining point of the requested side and moves it to
 * that side's used list. Reset must run before the first GetPoint, and again once a side runs out,
 * since taking from an empty pool throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Core
{
    public class PointDistributor
    {
        /// <summary>
        /// Source of the points for each side; it is read only in Reset.
        /// </summary>
        private readonly IPointProvider _pointProvider;

        /// <summary>
        /// Points of each side not yet handed out, kept in the order the provider returned them.
        /// </summary>
        private readonly List<Point> _topPoints = new List<Point>();
        private readonly List<Point> _bottomPoints = new List<Point>();
        private readonly List<Point> _leftPoints = new List<Point>();
        private readonly List<Point> _rightPoints = new List<Point>();

        /// <summary>
        /// Points already handed out on each side; Reset clears them.
        /// </summary>
        private readonly List<Point> _topUsedPoints = new List<Point>();
        private readonly List<Point> _bottomUsedPoints = new List<Point>();
        private readonly List<Point> _leftUsedPoints = new List<Point>();
        private readonly List<Point> _rightUsedPoints = new List<Point>();

        private bool _topFromStart;
        private bool _bottomFromStart;
        private bool _rightFromStart;
        private bool _leftFromStart;

        public PointDistributor(IPointProvider pointProvider)
        {
            _pointProvider = pointProvider;
        }

        /// <summary>
        /// Routes the request to the pool for that side. RelativePosition.Away has no pool and
        /// falls to the default, throwing ArgumentOutOfRangeException just as any undefined value
        /// does.
        /// </summary>
        public Point GetPoint(RelativePosition position)
        {
            switch (position)
            {
                case RelativePosition.OnTheLeft:
                    return GetLeftPoint();

                case RelativePosition.OnTheRight:
                    return GetRightPoint();

                case RelativePosition.Above:
                    return GetTopPoint();

                case RelativePosition.Below:
                    return GetBottomPoint();
                
                default:
                    throw new ArgumentOutOfRangeException("position");
            }
        }

        private Point GetTopPoint()
        {
            // First() throws InvalidOperationException when the pool is empty, that is before any
            // Reset or after every top point has been taken. Example: a pool of [p1, p2] gives p1,
            // then p2, then throws.
            Point pickedPoint = _topPoints.First();
            _topUsedPoints.Add(pickedPoint);
            // Remove deletes the first equal point, which is the one just taken because it sits at
            // the front.
            _topPoints.Remove(pickedPoint);
            _topFromStart = false;
            return pickedPoint;
        }

        private Point GetBottomPoint()
        {
            // Same pick as GetTopPoint, made from the bottom pool.
            Point pickedPoint = _bottomPoints.First();
            _bottomUsedPoints.Add(pickedPoint);
            _bottomPoints.Remove(pickedPoint);
            _bottomFromStart = false;
            return pickedPoint;
        }

        private Point GetLeftPoint()
        {
            // Same pick as GetTopPoint, made from the left pool.
            Point pickedPoint = _leftPoints.First();
            _leftUsedPoints.Add(pickedPoint);
            _leftPoints.Remove(pickedPoint);
            _leftFromStart = false;
            return pickedPoint;
        }

        private Point GetRightPoint()
        {
            // Same pick as GetTopPoint, made from the right pool.
            Point pickedPoint = _rightPoints.First();
            _rightUsedPoints.Add(pickedPoint);
            _rightPoints.Remove(pickedPoint);
            _rightFromStart = false;
            return pickedPoint;
        }

        /// <summary>
        /// Refills every pool with one GetAvailablePoints call per side. Clearing first means
        /// repeated calls replace the pools rather than adding to them, and every earlier pick is
        /// undone.
        /// </summary>
        public void Reset()
        {
            _topPoints.Clear();
            _bottomPoints.Clear();
            _leftPoints.Clear();
            _rightPoints.Clear();

            _topUsedPoints.Clear();
            _bottomUsedPoints.Clear();
            _leftUsedPoints.Clear();
            _rightUsedPoints.Clear();

            _topFromStart = false;
            _bottomFromStart = false;
            _rightFromStart = false;
            _leftFromStart = false;

            _topPoints.AddRange(_pointProvider.GetAvailablePoints(RelativePosition.Above));
            _bottomPoints.AddRange(_pointProvider.GetAvailablePoints(RelativePosition.Below));
            _leftPoints.AddRange(_pointProvider.GetAvailablePoints(RelativePosition.OnTheLeft));
            _rightPoints.AddRange(_pointProvider.GetAvailablePoints(RelativePosition.OnTheRight));
        }
    }
}
