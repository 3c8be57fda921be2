/*
 * Geometry helpers for integer System.Drawing rectangles and for WPF points and lines. Points are
 * hit-tested by truncating them into 1×1 rectangles, and the same test picks the diagram item with
 * the highest ZIndex under a point. The GetPoints overloads sample points along a rectangle's
 * edges at a step taken from the PathFindingSensitivity setting unless one is passed: around the
 * whole perimeter, or only on the middle of the side named by a RelativePosition.
 * CalculatePositionTo yields such a position, and Away sends sampling back to the full perimeter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using AgileDataModeling.Models;
using AgileDataModeling.Properties;
using AgileDataModeling.ViewModels.DiagramItems;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
namespace AgileDataModeling.Helpers
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Truncates toward zero and tests a 1×1 cell, so (3.7, 5.2) checks cell (3, 5).
        /// IntersectsWith needs real overlap, so a point exactly on the right or bottom edge counts
        /// as outside.
        /// </summary>
        public static bool IsPartOf(this Point point, Rectangle rectangle)
        {
            return rectangle.IntersectsWith(new Rectangle((int)point.X, (int)point.Y, 1, 1));
        }
        public static bool IsPartOfAny(this Point point, IEnumerable<Rectangle> rectangles)
        {
            return rectangles.Any(rectangle => rectangle.IntersectsWith(new Rectangle((int)point.X, (int)point.Y, 1, 1)));
        }
        public static IEnumerable<DiagramItemViewModelBase> GetIntersectingItems(this IEnumerable<DiagramItemViewModelBase> items, Point point)
        {
            return items.Where(item => point.IsPartOf(item.Rectangle));
        }
        /// <summary>
        /// Returns null when nothing is under the point. Among equal ZIndex values the stable sort
        /// keeps the earliest item.
        /// </summary>
        public static DiagramItemViewModelBase GetTopIntersectingItem(this IEnumerable<DiagramItemViewModelBase> items, Point point)
        {
            return items
                .Where(item => point.IsPartOf(item.Rectangle))
                .OrderByDescending(item => item.ZIndex)
                .FirstOrDefault();
        }
        /// <summary>
        /// Returns the squared distance with no square root: (0,0) to (3,4) gives 25, which keeps
        /// comparisons in order.
        /// </summary>
        public static double CalculateDistance(this Point source, Point other)
        {
            double deltaX = source.X - other.X;
            double deltaY = source.Y - other.Y;
            return deltaX * deltaX + deltaY * deltaY;
        }
        /// <summary>
        /// The step must be positive for the loops to end. A rectangle both narrower and lower than
        /// the step returns just its four corners. Otherwise the top and bottom edges are sampled
        /// along X, the top-right corner is added when the width isn't a multiple of the step, then
        /// both sides are sampled along Y. For (0,0,25,10) with step 10 that gives
        /// (0,0),(0,10),(10,0),(10,10),(20,0),(20,10),(25,0), then (0,0),(25,0) again, so
        /// duplicates stay.
        /// </summary>
        public static IEnumerable<Point> GetPoints(this Rectangle rectangle, int? stepValue = null)
        {
            var step = Properties.Settings.Default.PathFindingSensitivity;
            if (stepValue != null) step = stepValue.Value;

            var points = new List<Point>();
            if (rectangle.Width < step)
            {
                points.Add(new Point(rectangle.Location.X, rectangle.Location.Y));
                points.Add(new Point(rectangle.Location.X + rectangle.Width, rectangle.Y));
            }
            if (rectangle.Height < step)
            {
                points.Add(new Point(rectangle.Location.X, rectangle.Location.Y + rectangle.Height));
                points.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
            }

            if (points.Count == 4) return points;

            var widthDelta = rectangle.Width % step;
            for (var i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
            {
                points.Add(new Point(i, rectangle.Location.Y));
                points.Add(new Point(i, rectangle.Location.Y + rectangle.Height));
            }

            if (widthDelta != 0) points.Add(new Point(rectangle.Location.X + rectangle.Width, rectangle.Location.Y));

            for (var i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
            {
                points.Add(new Point(rectangle.Location.X, i));
                points.Add(new Point(rectangle.Location.X + rectangle.Width, i));
            }
            return points;
        }


        /// <summary>
        /// Samples only a middle band of one edge, using integer tenths or twentieths. OnTheLeft
        /// takes the right edge and OnTheRight the left edge, between 40% and 70% of the height.
        /// Above takes the top edge and Below the bottom edge, between 30% and 70% of the width.
        /// For (0,0,100,50) with step 5, OnTheLeft gives x=100 at y 20, 25, 30, 35.
        /// </summary>
        public static IEnumerable<Point> GetPoints(this Rectangle rectangle, RelativePosition position, int? stepValue = null)
        {
            var step = Properties.Settings.Default.PathFindingSensitivity;

            if (stepValue != null) step = stepValue.Value;

            var points = new List<Point>();
            switch (position)
            {
                     case RelativePosition.OnTheLeft:
                    var heightDelta = rectangle.Height / 10;
                    for (var i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
                    {
                        if (i >= rectangle.Location.Y + heightDelta * 4 && i <= rectangle.Location.Y + heightDelta * 7)
                            points.Add(new Point(rectangle.Location.X + rectangle.Width, i));
                    }
                    return points;
                 case RelativePosition.OnTheRight:
                     heightDelta = rectangle.Height / 10;
                     for (var i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
                     {
                         if (i >= rectangle.Location.Y + heightDelta * 4 && i <= rectangle.Location.Y + heightDelta * 7)
                             points.Add(new Point(rectangle.Location.X, i));
                     }
                    return points;
                case RelativePosition.Above:
                    var widthDelta = rectangle.Width/20;
                     for (var i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
                     {
                         if (i >= rectangle.Location.X + widthDelta * 6 && i <= rectangle.Location.X + widthDelta * 14)
                             points.Add(new Point(i, rectangle.Location.Y));
                     }
                    return points;
                case RelativePosition.Below:
                    widthDelta = rectangle.Width/20;
                     for (var i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
                     {
                         if (i >= rectangle.Location.X + widthDelta * 6 && i <=rectangle.Location.X + widthDelta * 14)
                             points.Add(new Point(i, rectangle.Location.Y + rectangle.Height));
                     }
                    return points;
                    case RelativePosition.Away:
                    return GetPoints(rectangle, stepValue);
                default:
                    throw new ArgumentOutOfRangeException("position");
            }
        }
        public static string RevertText(this string source)
        {
            char[] charArray = source.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
        /// <summary>
        /// Tests unbounded bands built from other, and the first match wins. The row band ending at
        /// other.X gives OnTheLeft, and the row band from other.X on gives OnTheRight. The column
        /// band at Y below other.Y gives Below, and the column band from other.Y up gives Above.
        /// Rows are checked first, and Away means sharing neither rows nor columns.
        /// </summary>
        public  static RelativePosition CalculatePositionTo(this Rectangle rectangle, Rectangle other)
        {
            if (new Rectangle(int.MinValue + other.X + 1, other.Y, int.MaxValue, other.Height).IntersectsWith(rectangle))
                return RelativePosition.OnTheLeft;

            if (new Rectangle(other.X, other.Y, int.MaxValue - other.X - 1, other.Height).IntersectsWith(rectangle))
                return RelativePosition.OnTheRight;

            if (new Rectangle(other.X, int.MinValue + other.Y - 1, other.Width, int.MaxValue).IntersectsWith(rectangle))
                return RelativePosition.Below;

            if (new Rectangle(other.X, other.Y, other.Width, int.MaxValue - other.Y - 1).IntersectsWith(rectangle))
                return RelativePosition.Above;

            return RelativePosition.Away;
        }
        /// <summary>
        /// Compares bottoms only, so equal bottoms give false, and tops and widths play no part.
        /// </summary>
        public static bool IsAbove(this Rectangle source, Rectangle other)
        {
            return source.Bottom < other.Bottom;
        }
        /// <summary>
        /// Gives the angle in degrees of the vector from (X2,Y2) to (X1,Y1), between -180 and 180.
        /// (X1,Y1)=(0,0) with (X2,Y2)=(1,0) gives 180.
        /// </summary>
        public static double CalculateAngeInDegrees(this Line line)
        {
            return Math.Atan2(line.Y1 - line.Y2, line.X1 - line.X2) * 180 / Math.PI;
        }
        /// <summary>
        /// Returns exactly the same value as CalculateAngeInDegrees.
        /// </summary>
        public static double GetAngleInDegrees(this Line line)
        {
            return Math.Atan2(line.Y1 - line.Y2, line.X1 - line.X2) * 180 / Math.PI;
        }
    }
}
