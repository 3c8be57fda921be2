/*
 * Test graph whose vertex collection is assigned directly and handed back by GetVertices.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Test.Mocks
{
    internal class IndexedGraphMock : IIndexedGraph
    {
        public ICollection<IIndexedVertex> Vertices { get; set; }

        public IEnumerable<IIndexedVertex> GetVertices()
        {
            // Returns the same collection instance, so it is null until Vertices is assigned.
            return this.Vertices;
        }
    }
}
