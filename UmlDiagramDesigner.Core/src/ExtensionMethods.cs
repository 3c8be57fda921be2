/*
 * Lazily walks a graph depth first from a start vertex, yielding each reachable vertex once. An
 * explicit stack takes the place of recursion. A visited set filters neighbours as they are
 * pushed, and it also drops any vertex that was pushed twice before being popped. The revert flag
 * is passed on to the vertex's neighbour lookup, and the generic form restricts that lookup to
 * GetNeighbours<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Core
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Nothing runs until the result is enumerated, and the walk advances only as far as the
        /// caller reads.
        /// </summary>
        public static IEnumerable<IVertex> DepthFirstTraversal(this IVertex start, bool revert = false)
        {
            var visited = new HashSet<IVertex>();
            var stack = new Stack<IVertex>();
            stack.Push(start);
            while (stack.Count > 0)
            {

                var current = stack.Pop();
                // A vertex can sit on the stack more than once when two vertices reached it before
                // it was popped; Add returns false for the repeat, so it is neither yielded nor
                // expanded again.
                if (visited.Add(current))
                {
                    yield return current;

                    var notVisitedNeighbours = current.GetNeighbours(revert).Where(n => !visited.Contains(n));
                    // Neighbours are pushed in the order returned, so the last one is visited
                    // first. Example: A with leaf neighbours B then C yields A, C, B.
                    foreach (var item in notVisitedNeighbours)
                        stack.Push(item);
                }
            }
        }

        /// <summary>
        /// Same walk, but following only the neighbours that GetNeighbours&lt;T&gt; returns.
        /// </summary>
        public static IEnumerable<IVertex> DepthFirstTraversal<T>(this IVertex start, bool revert = false) where T : class
        {
            var visited = new HashSet<IVertex>();
            var stack = new Stack<IVertex>();
            stack.Push(start);
            while (stack.Count > 0)
            {

                var current = stack.Pop();
                if (visited.Add(current))
                {
                    yield return current;

                    var notVisitedNeighbours = current.GetNeighbours<T>(revert).Where(n => !visited.Contains(n));
                    foreach (var item in notVisitedNeighbours)
                        stack.Push(item);
                }
            }
        }
    }
}
