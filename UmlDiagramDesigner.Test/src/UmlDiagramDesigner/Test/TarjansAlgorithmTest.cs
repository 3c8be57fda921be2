/*
 * Checks the cycle detector by building small directed graphs of mock vertices, passing each to a
 * shared TarjansAlgorithm through ICycleDetector, and asserting on the collection of cycles it
 * returns. Each test adds edges by putting (target vertex, relationship) tuples into a source
 * vertex's Neighbours list, then wraps the vertices in an IndexedGraphMock. DetectCycles is called
 * either with no type argument, which is expected to follow every edge, or with a relationship
 * type, where edges of other types are expected not to close a cycle. Together the assertions
 * require a non-null result, no cycle for lone vertices or one-way edges, and a set order in two
 * cases.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Collections.Generic;
using System.Linq;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.Test.Mocks;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test
{
    [TestClass]
    public class TarjansAlgorithmTest
    {
        /// <summary>
        /// MSTest creates a new instance of the test class for every test method, so this detector
        /// field never carries state from one test into another.
        /// </summary>
        readonly ICycleDetector _tarjan = new TarjansAlgorithm();

        /// <summary>
        /// The empty graph is the base case: the result must still be a collection rather than
        /// null, so callers can read Count without checking for null first.
        /// </summary>
        [TestMethod]
        public void NoVertex_NoConnection_NoCycle()
        {
            // Vertices is set to an empty list rather than left unset, so this covers a graph with
            // zero entries, not a missing vertex list.
            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex>()
            };

            // The result is read through Count, First and Skip, each item being a group of
            // vertices that can be searched with Contains.
            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There should be no cycles in graph with no vertices.");
        }

        [TestMethod]
        public void SingleVertex_NoConnection_NoCycle()
        {
            // A vertex with no Neighbours entries has no edges at all, including none to itself,
            // so it cannot lie on a cycle.
            IIndexedVertex vertexA = new IndexedVertexMock();
            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA }
            };

            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There should be no cycles in graph with a single node");
        }

        /// <summary>
        /// Two unlinked vertices check that handling several vertices in turn does not merge them
        /// into a shared cycle.
        /// </summary>
        [TestMethod]
        public void TwoVertices_NoConnection_NoCycle()
        {
            IIndexedVertex vertexA = new IndexedVertexMock();
            IIndexedVertex vertexB = new IndexedVertexMock();

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB }
            };

            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There should be no cycles in graph with two independent vertices.");
        }

        /// <summary>
        /// One directed edge from A to B: B is reachable from A but A is not reachable from B, so
        /// each vertex stands alone and no cycle is expected.
        /// </summary>
        [TestMethod]
        public void TwoVertices_SingleConnection_NoCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();

            // Each Neighbours entry is a directed edge from the owning vertex to the tuple's first
            // item, tagged with the relationship held in its second item.
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB }
            };

            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There should be no cycles in graph with two independent vertices.");
        }

        /// <summary>
        /// Edges in both directions make A and B reachable from each other, the smallest graph the
        /// detector must report as one cycle.
        /// </summary>
        [TestMethod]
        public void TwoVertices_TwoConnections_OneCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            // This back edge from B to A is what closes the loop; without it the graph is the same
            // as in the single-connection test.
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB }
            };

            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(1, cycles.Count, "There should be a single cycle between vertexA and vertexB.");
            // Only membership is checked here, so the order of vertices inside the cycle is left
            // open.
            Assert.IsTrue(cycles.First().Contains(vertexA), "Cycle should contain vertexA");
            Assert.IsTrue(cycles.First().Contains(vertexB), "Cycle should contain vertexB");
        }

        /// <summary>
        /// The same two-vertex loop is built with one inheritance edge and one composition edge;
        /// the untyped call below is expected to follow both edges, whatever their relationship
        /// type, and still find the cycle.
        /// </summary>
        [TestMethod]
        public void TwoVertices_TwoDifferentConnections_SingleCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new CompositionRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB }
            };

            var cycles = _tarjan.DetectCycles(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(1, cycles.Count, "There should be a single cycle between vertexA and vertexB.");
            Assert.IsTrue(cycles.First().Contains(vertexA), "Cycle should contain vertexA");
            Assert.IsTrue(cycles.First().Contains(vertexB), "Cycle should contain vertexB");
        }

        /// <summary>
        /// The graph is identical to the previous test and only the call differs: with the
        /// inheritance filter, only the edge from A to B counts, which cannot close a loop, so no
        /// cycle is expected.
        /// </summary>
        [TestMethod]
        public void TwoVertices_TwoDifferentConnections_NoCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new CompositionRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB }
            };

            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There shouldnt be any cycles between vertexA and vertexB because of different type.");
        }

        /// <summary>
        /// C has no edges and the only edge runs from A to B, so the typed call must report nothing
        /// even though every edge matches the filter.
        /// </summary>
        [TestMethod]
        public void ThreeVertices_TwoConnections_NoCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            IndexedVertexMock vertexC = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB, vertexC }
            };

            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(0, cycles.Count, "There should not be any cycles.");
        }

        /// <summary>
        /// Each vertex reaches the others only by going around the whole loop of three, so all
        /// three are expected together in one cycle rather than split into pairs.
        /// </summary>
        [TestMethod]
        public void ThreeVertices_ThreeConnections_SingleCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            IndexedVertexMock vertexC = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexC, new InheritanceRelationshipMock()));
            vertexC.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB, vertexC }
            };

            // The typed call is used although every edge here is inheritance, so matching edges
            // must be kept and the loop still found.
            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(1, cycles.Count, "There should be a single cycle.");
            Assert.IsTrue(cycles.First().Contains(vertexA), "Cycle should contain vertexA");
            Assert.IsTrue(cycles.First().Contains(vertexB), "Cycle should contain vertexB");
            Assert.IsTrue(cycles.First().Contains(vertexC), "Cycle should contain vertexC");
        }

        /// <summary>
        /// Two two-vertex loops, A with B and B with C, share B; since every vertex reaches every
        /// other through B, one merged cycle is expected, not two.
        /// </summary>
        [TestMethod]
        public void ThreeVertices_TwoCyclesSharingAVertex_SingleCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            IndexedVertexMock vertexC = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexC, new InheritanceRelationshipMock()));
            vertexC.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB, vertexC }
            };

            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            // C ends with a different low-link than A and B, yet all three form one component.
            Assert.AreEqual(1, cycles.Count, "There should be a single cycle.");
            // CollectionAssert.AreEqual compares element by element in order, so this also
            // requires the cycle to list its vertices as A, B, C; any change in the order the
            // detector emits vertices fails here.
            CollectionAssert.AreEqual(new IIndexedVertex[] { vertexA, vertexB, vertexC }, cycles.First().ToArray());
        }

        /// <summary>
        /// Two disjoint three-vertex loops check that separate groups of mutually reachable
        /// vertices come back as separate cycles.
        /// </summary>
        [TestMethod]
        public void SixVertices_SixConnections_TwoCycles()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            IndexedVertexMock vertexC = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexC, new InheritanceRelationshipMock()));
            vertexC.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new InheritanceRelationshipMock()));

            IndexedVertexMock vertexD = new IndexedVertexMock();
            IndexedVertexMock vertexE = new IndexedVertexMock();
            IndexedVertexMock vertexF = new IndexedVertexMock();
            vertexD.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexE, new InheritanceRelationshipMock()));
            vertexE.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexF, new InheritanceRelationshipMock()));
            vertexF.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexD, new InheritanceRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB, vertexC, vertexD, vertexE, vertexF }
            };

            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            Assert.AreEqual(2, cycles.Count, "There should be two cycles.");

            // Reading the first cycle as A, B, C and the second as D, E, F makes this test depend
            // on the A, B, C cycle coming first in the result.
            Assert.IsTrue(cycles.First().Contains(vertexA), "First cycle should contain vertexA");
            Assert.IsTrue(cycles.First().Contains(vertexB), "First cycle should contain vertexB");
            Assert.IsTrue(cycles.First().Contains(vertexC), "First cycle should contain vertexC");

            Assert.IsTrue(cycles.Skip(1).First().Contains(vertexD), "Second cycle should contain vertexD");
            Assert.IsTrue(cycles.Skip(1).First().Contains(vertexE), "Second cycle should contain vertexE");
            Assert.IsTrue(cycles.Skip(1).First().Contains(vertexF), "Second cycle should contain vertexF");
        }

        /// <summary>
        /// This has the same shape as the previous test, but the D, E, F loop uses only composition
        /// edges; the inheritance filter is expected to ignore those edges, leaving only the A, B,
        /// C cycle.
        /// </summary>
        [TestMethod]
        public void SixVertices_SixConnections_OneCycle()
        {
            IndexedVertexMock vertexA = new IndexedVertexMock();
            IndexedVertexMock vertexB = new IndexedVertexMock();
            IndexedVertexMock vertexC = new IndexedVertexMock();
            vertexA.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexB, new InheritanceRelationshipMock()));
            vertexB.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexC, new InheritanceRelationshipMock()));
            vertexC.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexA, new InheritanceRelationshipMock()));

            IndexedVertexMock vertexD = new IndexedVertexMock();
            IndexedVertexMock vertexE = new IndexedVertexMock();
            IndexedVertexMock vertexF = new IndexedVertexMock();
            vertexD.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexE, new CompositionRelationshipMock()));
            vertexE.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexF, new CompositionRelationshipMock()));
            vertexF.Neighbours.Add(new System.Tuple<IIndexedVertex, RelationshipViewModelBase>(vertexD, new CompositionRelationshipMock()));

            IIndexedGraph graph = new IndexedGraphMock
            {
                Vertices = new List<IIndexedVertex> { vertexA, vertexB, vertexC, vertexD, vertexE, vertexF }
            };

            var cycles = _tarjan.DetectCycles<InheritanceRelationshipMock>(graph);

            Assert.IsNotNull(cycles, "Empty non-null collection should have been returned.");
            // A count of one shows the composition loop is dropped entirely, not reported as a
            // separate or partial cycle.
            Assert.AreEqual(1, cycles.Count, "There should be one cycle.");

            Assert.IsTrue(cycles.First().Contains(vertexA), "First cycle should contain vertexA");
            Assert.IsTrue(cycles.First().Contains(vertexB), "First cycle should contain vertexB");
            Assert.IsTrue(cycles.First().Contains(vertexC), "First cycle should contain vertexC");
        }
    }
}
