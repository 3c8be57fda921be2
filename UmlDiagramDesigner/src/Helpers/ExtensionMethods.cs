using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.Properties;

namespace UmlDiagramDesigner.Helpers
{
    /// <summary>
    /// Provides a collection of extension methods
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Determines whether a point is part of a rectangle or not
        /// </summary>
        /// <param name="point"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public static bool IsPartOf(this Point point, System.Drawing.Rectangle rectangle)
        {
            // The point is truncated to whole pixels and tested as a 1x1 rectangle. Right and
            // bottom edges are exclusive: for a rectangle at 0 with width 10, X 9.9 is inside and
            // X 10 is not.
            return rectangle.IntersectsWith(new System.Drawing.Rectangle((int)point.X, (int)point.Y, 1, 1));
        }

        /// <summary>
        /// Determines whether a point is part of any of the rectangles or not
        /// </summary>
        /// <param name="point"></param>
        /// <param name="rectangles"></param>
        /// <returns></returns>
        public static bool IsPartOfAny(this Point point, IEnumerable<System.Drawing.Rectangle> rectangles)
        {
            // Same test as IsPartOf; an empty sequence gives false.
            return rectangles.Any(rectangle => rectangle.IntersectsWith(new System.Drawing.Rectangle((int)point.X, (int)point.Y, 1, 1)));
        }

        /// <summary>
        /// Returns all items where the point is part of the rectangle of the item
        /// </summary>
        /// <param name="items"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static IEnumerable<DiagramItemViewModelBase> GetIntersectingItems(this IEnumerable<DiagramItemViewModelBase> items, Point point)
        {
            return items.Where(item => point.IsPartOf(item.Rectangle));
        }

        /// <summary>
        /// Returns the top item which contains the point
        /// </summary>
        /// <param name="items"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static DiagramItemViewModelBase GetTopIntersectingItem(this IEnumerable<DiagramItemViewModelBase> items, Point point)
        {
            // The highest ZIndex wins. OrderBy is stable, so among equal ZIndex values the first
            // item in input order is returned. Null when no item contains the point.
            return (from item in items where point.IsPartOf(item.Rectangle) orderby item.ZIndex descending select item).FirstOrDefault();
        }

        /// <summary>
        /// Calculate the distance between two given points
        /// </summary>
        /// <param name="source"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static double CalculateDistance(this Point source, Point other)
        {
            double dx = source.X - other.X;
            double dy = source.Y - other.Y;

            // This is the squared distance with no square root, so compare it against squared
            // thresholds: points 3 and 4 apart give 25.
            return (dx * dx + dy * dy);
        }

        /// <summary>
        /// Returns the points of a rectangle. Points will be returned separeted with the value of the configuration Sensibility
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="stepValue"></param>
        /// <returns></returns>
        public static IEnumerable<Point> GetPoints(this System.Drawing.Rectangle rectangle, int? stepValue = null)
        {
            // An explicit stepValue overrides the configured sensitivity. The step must be greater
            // than zero: zero makes the modulo throw, and a negative step never ends the loops.
            var step = Settings.Default.PathFindingSensitivity;

            if (stepValue != null)
                step = stepValue.Value;

            // Items narrower or lower than the step get their corners first. If both sides are
            // under the step, only the four corners are returned. If just one side is, its two
            // corners are kept and the border points below are added too, so points can repeat.
            var points = new List<Point>();

            // Create relative positions for really small items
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

            // Return points on borders only
            if (points.Count == 4)
                return points;

            // Create points for horizontal lines
            var horizontalRemainder = rectangle.Width%step;
            // Top and bottom edges get a point every step from the left. Example: X 0, width 25,
            // step 10 gives X 0, 10 and 20 on both edges, and 25 % 10 = 5 adds the top-right
            // corner at X 25.
            for (double i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
            {
                points.Add(new Point(i, rectangle.Location.Y));
                points.Add(new Point(i, rectangle.Location.Y + rectangle.Height));
            }

            if (horizontalRemainder != 0)
                points.Add(new Point(
                    rectangle.Location.X + rectangle.Width,
                    rectangle.Location.Y));

            // Create points for vertical lines
            for (double i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
            {
                // Left and right edges get a point every step downward from the top.
                points.Add(new Point(rectangle.Location.X, i));
                points.Add(new Point(rectangle.Location.X + rectangle.Width, i));
            }

            return points;
        }

        /// <summary>
        /// Returns the points of a rectangle. Points will be returned separeted with the value of the configuration Sensibility
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="position"></param>
        /// <param name="stepValue"></param>
        /// <returns></returns>
        public static IEnumerable<Point> GetPoints(this System.Drawing.Rectangle rectangle, RelativePosition position, int? stepValue = null)
        {
            // Places points only on the edge facing the other item, away from the corners. The
            // position is the value CalculatePositionTo returns.
            var step = Settings.Default.PathFindingSensitivity;

            if (stepValue != null)
                step = stepValue.Value;

            var points = new List<Point>();

            switch (position)
            {
                // This rectangle lies left of the other, so points go on its right edge within 30%
                // to 70% of the height. Height/10 is integer division: height 100 with step 10
                // keeps offsets 30 to 70, five points. Under height 10 the band shrinks to the
                // top, keeping only the top-right corner.
                case RelativePosition.OnTheLeft:
                    var verticalLeftRightTenth = rectangle.Height/10;
                    for (double i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
                    {
                        if (i < rectangle.Location.Y + verticalLeftRightTenth*3 ||
                            i > rectangle.Location.Y + verticalLeftRightTenth*7)
                            continue;

                        points.Add(new Point(
                            rectangle.Location.X + rectangle.Width,
                            i));
                    }
                    // Used when no step lands inside the band, such as a step wider than the band.
                    // It puts one point at the middle of the edge.
                    if (points.Count == 0)
                        points.Add(new Point(rectangle.Location.X + rectangle.Width, rectangle.Location.Y + (rectangle.Height/2)));
                    break;
                // Lies right of the other: same band on the left edge.
                case RelativePosition.OnTheRight:
                    var verticalRightLeftTenth = rectangle.Height/10;
                    for (double i = rectangle.Location.Y; i < rectangle.Location.Y + rectangle.Height; i += step)
                    {
                        if (i < rectangle.Location.Y + verticalRightLeftTenth*3 ||
                            i > rectangle.Location.Y + verticalRightLeftTenth*7)
                            continue;

                        points.Add(new Point(
                            rectangle.Location.X,
                            i));
                    }
                    if (points.Count == 0)
                        points.Add(new Point(rectangle.Location.X, rectangle.Location.Y + rectangle.Height / 2));
                    break;
                // Lies below the other: points on the top edge within 15% to 85% of the width.
                // Width 200 gives X offsets 30 to 170.
                case RelativePosition.Below:
                    var horizontalBottomTwentieth = rectangle.Width/20;
                    for (double i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
                    {
                        if (i < rectangle.Location.X + horizontalBottomTwentieth*3||
                            i > rectangle.Location.X + horizontalBottomTwentieth * 17)
                            continue;

                        points.Add(new Point(
                            i,
                            rectangle.Location.Y));
                    }
                    if (points.Count == 0)
                        points.Add(new Point(rectangle.Location.X + rectangle.Width / 2, rectangle.Location.Y));
                    break;
                // Lies above the other: same band on the bottom edge.
                case RelativePosition.Above:
                    var horizontalTopTwentieth = rectangle.Width / 20;
                    for (double i = rectangle.Location.X; i < rectangle.Location.X + rectangle.Width; i += step)
                    {
                        if (i < rectangle.Location.X + horizontalTopTwentieth * 3 ||
                            i > rectangle.Location.X + horizontalTopTwentieth * 17)
                            continue;

                        points.Add(new Point(
                            i,
                            rectangle.Location.Y + rectangle.Height));
                    }
                    if (points.Count == 0)
                        points.Add(new Point(rectangle.Location.X + rectangle.Width / 2, rectangle.Location.Y + rectangle.Height));
                    break;
                // No facing sides: fall back to points on all borders.
                case RelativePosition.Away:
                    return GetPoints(rectangle, stepValue);
                default:
                    throw new ArgumentOutOfRangeException("position");
            }

            return points;
        }

        /// <summary>
        /// Reverts a text
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string RevertText(this string source)
        {
            // Get the input string as a character array
            char[] arr = source.ToCharArray();

            // Use the built in .NET array Reverse function
            Array.Reverse(arr);

            // Return the new array as a string for display
            return new string(arr);
        }

        /// <summary>
        /// Calculates the relative position from one rectangle to another
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static RelativePosition CalculatePositionTo(this System.Drawing.Rectangle rectangle, System.Drawing.Rectangle other)
        {
            // This band covers everything left of other within other's rows: int.MinValue + X + 1
            // plus int.MaxValue ends exactly at other.X. Horizontal checks run first, so a
            // rectangle sharing both rows and columns with other counts as left or right.
            if ((new System.Drawing.Rectangle(int.MinValue + other.X + 1, other.Y, int.MaxValue, other.Height)).IntersectsWith(rectangle))
            {
                // LEFT
                return RelativePosition.OnTheLeft;
            }
            // The band starts at other.X, so a rectangle overlapping other itself also lands here.
            if ((new System.Drawing.Rectangle(other.X, other.Y, int.MaxValue - other.X - 1, other.Height)).IntersectsWith(rectangle))
            {
                // RIGHT
                return RelativePosition.OnTheRight;
            }
            // Band above other within its columns, ending just above other.Y.
            if ((new System.Drawing.Rectangle(other.X, int.MinValue + other.Y - 1, other.Width, int.MaxValue)).IntersectsWith(rectangle))
            {
                // TOP
                return RelativePosition.Above;
            }
            if ((new System.Drawing.Rectangle(other.X, other.Y, other.Width, int.MaxValue - other.Y - 1)).IntersectsWith(rectangle))
            {
                // BOTTOM
                return RelativePosition.Below;
            }

            // Reached when the rectangles share neither rows nor columns, as with diagonal
            // neighbours.
            return RelativePosition.Away;
        }

        /// <summary>
        /// Checks whether one point is above another one
        /// </summary>
        /// <param name="source"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static bool IsAbove(this System.Drawing.Rectangle source, System.Drawing.Rectangle other)
        {
            // Compares bottom edges only. A smaller Y is higher on screen, and equal bottoms give
            // false.
            return source.Bottom < other.Bottom;
        }

        /// <summary>
        /// Calculates the angle of a given line in degree
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double CalculateAngeInDegrees(this Line line)
        {
            // This is the angle of the vector from the end point to the start point, from -180 to
            // 180, with WPF Y growing downward. X1 10 and X2 0 at the same Y give 0.
            return Math.Atan2(line.Y1 - line.Y2, line.X1 - line.X2)*(180/Math.PI);
        }

        /// <summary>
        /// Calculates the angle of a given line in degree
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double GetAngleInDegrees(this Line line)
        {
            return Math.Atan2(line.Y1 - line.Y2, line.X1 - line.X2)*(180/Math.PI);
        }
      
        /// <summary>
        /// Converts a model multiplicity type to its plain text representation
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetString(this MultiplicityType type)
        {
            switch (type)
            {
                case MultiplicityType.One:
                    return "1";
                case MultiplicityType.ZeroToOne:
                    return "0..1";
                case MultiplicityType.ZeroToMany:
                    return "0..*";
                case MultiplicityType.OneToMany:
                    return "1..*";
                default:
                    // Any other value gives an empty string.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Removes all items matching the predicate.
        /// </summary>
        /// <typeparam name="T">the type of elements in the collection.</typeparam>
        /// <param name="coll">the observable collection to remove elements from.</param>
        /// <param name="condition">the condition to decide whether to remove an element or not.</param>
        /// <returns>number of elements removed.</returns>
        public static int Remove<T>(this ObservableCollection<T> coll, Func<T, bool> condition) {
            // Matches are copied first because removing items while enumerating the collection
            // throws. Each removal raises its own CollectionChanged. Duplicate matches are all
            // removed, since each list entry removes one occurrence.
            var itemsToRemove = coll.Where(condition).ToList();

            foreach (var itemToRemove in itemsToRemove) {
                coll.Remove(itemToRemove);
            }

            return itemsToRemove.Count;
        }
    }
}
