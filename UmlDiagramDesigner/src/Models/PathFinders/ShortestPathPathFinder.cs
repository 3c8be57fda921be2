/*
 * Compares every pairing of a point from setA with a point from setB and returns the pair with the
 * smallest CalculateDistance. The three-argument overload ignores its flag and returns the same
 * result.
 */
using System;
using System.Windows;
using UmlDiagramDesigner.Helpers;

namespace UmlDiagramDesigner.Models.PathFinders
{
    public class ShortestPathPathFinder : PathFinderBase
    {
        public override Point[] FindPath(Point[] setA, Point[] setB)
        {
            // If either set is empty, the array keeps two default (0,0) points.
            var path = new Point[2];
            var shortestDistance = double.MaxValue;

            foreach (Point pointA in setA)
            {
                foreach (Point pointB in setB)
                {
                    var distance = pointA.CalculateDistance(pointB);
                    // Using >= keeps the first pair found when distances tie.
                    if (distance >= shortestDistance)
                        continue;

                    shortestDistance = distance;
                    path[0] = pointA;
                    path[1] = pointB;
                }
            }
            return path;
        }

        private Random _rnd = new Random();

        public override Point[] FindPath(Point[] setA, Point[] setB, bool possibleStraightLine)
        {
            return FindPath(setA, setB);
        }
    }
}
