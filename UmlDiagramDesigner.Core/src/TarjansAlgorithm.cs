/*
 * Finds cycles by grouping a graph's vertices into strongly connected components with Tarjan's
 * algorithm and keeping only groups of two or more. DetectCycles sets every vertex's Index and
 * LowLink to -1, then starts a recursive StrongConnect from each vertex still unvisited.
 * StrongConnect numbers vertices in visit order and pushes them on the shared stack. When a vertex
 * turns out to be a component's root, it pops that component off. The stack and counter are
 * instance fields reset by each DetectCycles call, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Core
{
    public class TarjansAlgorithm : ICycleDetector
    {
        /// <summary>
        /// Holds vertices that are visited but not yet assigned to a component; a vertex is popped
        /// only when its component's root finishes.
        /// </summary>
        private Stack<IIndexedVertex> _stack;
        /// <summary>
        /// Next visit number to hand out; it keeps growing across all start vertices within one
        /// DetectCycles call.
        /// </summary>
        private int _index = 0;

        public IReadOnlyCollection<IList<IIndexedVertex>> DetectCycles(IIndexedGraph graph)
        {
            IList<IList<IIndexedVertex>> stronglyConnected = new List<IList<IIndexedVertex>>();
            _stack = new Stack<IIndexedVertex>();
            _index = 0;
            // Index -1 marks a vertex as unvisited, which both the loop below and StrongConnect
            // test with Index < 0; without this, numbers left from an earlier run would make
            // vertices look visited.
            ResetVertexIndexes(graph);

            foreach (var vertex in graph.GetVertices())
            {
                // A vertex reached by an earlier start's search already has an Index and a
                // component, so it is skipped.
                if (vertex.Index < 0)
                {
                    StrongConnect(vertex, stronglyConnected);
                }
            }

            // An empty graph gives an empty collection.
            return new ReadOnlyCollection<IList<IIndexedVertex>>(OmitIndependentComponents(stronglyConnected));
        }

        /// <summary>
        /// Same steps as DetectCycles, but the search follows only the neighbours the vertices
        /// return for T.
        /// </summary>
        public IReadOnlyCollection<IList<IIndexedVertex>> DetectCycles<T>(IIndexedGraph graph) where T : class
        {
            IList<IList<IIndexedVertex>> stronglyConnected = new List<IList<IIndexedVertex>>();
            _stack = new Stack<IIndexedVertex>();
            _index = 0;
            ResetVertexIndexes(graph);

            foreach (var vertex in graph.GetVertices())
            {
                if (vertex.Index < 0)
                {
                    StrongConnect<T>(vertex, stronglyConnected);
                }
            }

            return new ReadOnlyCollection<IList<IIndexedVertex>>(OmitIndependentComponents(stronglyConnected));
        }

        private static void ResetVertexIndexes(IIndexedGraph graph)
        {
            foreach (var vertex in graph.GetVertices())
            {
                vertex.Index = -1;
                vertex.LowLink = -1;
            }
        }

        private void StrongConnect<T>(IIndexedVertex vertex, IList<IList<IIndexedVertex>> stronglyConnected)
            where T : class
        {
            // Index and LowLink both start at the visit number; afterwards LowLink can only fall.
            vertex.Index = _index;
            vertex.LowLink = _index;
            _index++;
            _stack.Push(vertex);
            // Neighbours are requested with revert left at its default of false.
            foreach (var neighbour in vertex.GetIndexedNeighbours<T>())
            {
                // An unvisited neighbour is searched first, and any on-stack vertex it can reach
                // lowers this vertex's LowLink too.
                if (neighbour.Index < 0)
                {
                    StrongConnect<T>(neighbour, stronglyConnected);
                    vertex.LowLink = Math.Min(vertex.LowLink, neighbour.LowLink);
                }
                else if (_stack.Contains(neighbour))
                {
                    // A neighbour still on the stack belongs to the same unfinished search path or
                    // component, so its visit number bounds LowLink. A visited neighbour that is
                    // off the stack already sits in a finished component and is ignored.
                    vertex.LowLink = Math.Min(vertex.LowLink, neighbour.Index);
                }
            }

            // A vertex whose LowLink still equals its Index reaches no earlier on-stack vertex, so
            // it is a root, and it forms one component with every vertex pushed above it. Example:
            // edges A→B, B→C, C→A, C→D give Index 0, 1, 2, 3. D pops alone as [D], C's LowLink
            // drops to 0 via A, B and A then take 0, and A pops [C, B, A].
            if (vertex.LowLink == vertex.Index)
            {
                var connected = new List<IIndexedVertex>();
                IIndexedVertex v;
                do
                {
                    v = _stack.Pop();
                    connected.Add(v);
                } while (v != null && vertex != v);
                // Components are added in the order their roots finish, so a component reached
                // from another is added before it.
                stronglyConnected.Add(connected);
            }
        }

        /// <summary>
        /// Same as the generic form, but follows every neighbour that GetIndexedNeighbours returns.
        /// </summary>
        private void StrongConnect(IIndexedVertex vertex, IList<IList<IIndexedVertex>> stronglyConnected)
        {
            vertex.Index = _index;
            vertex.LowLink = _index;
            _index++;
            _stack.Push(vertex);
            foreach (var neighbour in vertex.GetIndexedNeighbours())
            {
                if (neighbour.Index < 0)
                {
                    StrongConnect(neighbour, stronglyConnected);
                    vertex.LowLink = Math.Min(vertex.LowLink, neighbour.LowLink);
                }
                else if (_stack.Contains(neighbour))
                {
                    vertex.LowLink = Math.Min(vertex.LowLink, neighbour.Index);
                }
            }

            if (vertex.LowLink == vertex.Index)
            {
                var connected = new List<IIndexedVertex>();
                IIndexedVertex v;
                do
                {
                    v = _stack.Pop();
                    connected.Add(v);
                } while (v != null && vertex != v);
                stronglyConnected.Add(connected);
            }
        }

        /// <summary>
        /// Drops single-vertex components, so a lone vertex is never reported, even with a link to
        /// itself. Each remaining component is reported whole, ordered by visit Index.
        /// </summary>
        private IList<IList<IIndexedVertex>> OmitIndependentComponents(IEnumerable<IList<IIndexedVertex>> components)
        {
            var result = new List<IList<IIndexedVertex>>();
            foreach (var component in components.Where(component => component.Count > 1))
            {
                result.Add(component.OrderBy(v => v.Index).ToList());
            }


            return result;
        }
    }
}
