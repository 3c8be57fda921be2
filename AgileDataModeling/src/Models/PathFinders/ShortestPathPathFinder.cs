/*
 * Finds the two closest points across two candidate sets by comparing every pair, which takes
 * setA.Length × setB.Length distance checks. The result is always a two-point straight path from a
 * setA point to a setB point.
 */
using System;
using System.Windows;
using AgileDataModeling.Helpers;

namespace AgileDataModeling.Models.PathFinders
{
    public class ShortestPathPathFinder : PathFinderBase
    {
        private Random _rnd = new Random();

        public override Point[] FindPath(Point[] setA, Point[] setB)
        {
            // If either set is empty, both entries stay at the default Point (0,0).
            var res = new Point[2];

            double minDist = double.MaxValue;
            foreach (var pointA in setA)
            {
                foreach (var pointB in setB)
                {
                    double tempDist = pointA.CalculateDistance(pointB);
                    // A strict comparison keeps the first pair found among equally close pairs.
                    if (tempDist < minDist)
                    {
                        minDist = tempDist;
                        res[0] = pointA;
                        res[1] = pointB;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// The straight-line flag has no effect, because this finder always returns a straight
        /// segment.
        /// </summary>
        public override Point[] FindPath(Point[] setA, Point[] setB, bool possibleStraightLine)
        {
            return FindPath(setA, setB);
        }
    }
}
