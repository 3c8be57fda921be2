/*
 * Test double for an indexed graph vertex that stores neighbours as vertex and relationship pairs
 * and answers every neighbour query by projecting those pairs to their vertices, optionally
 * filtered by relationship type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test.Mocks
{
    public class IndexedVertexMock : IIndexedVertex
    {
        public IndexedVertexMock()
        {
            // Starts empty so queries work before a test adds pairs.
            Neighbours = new Collection<Tuple<IIndexedVertex, RelationshipViewModelBase>>();
        }

        public string Name { get; set; }

        public int Index { get; set; }

        public int LowLink { get; set; }

        public ICollection<Tuple<IIndexedVertex, RelationshipViewModelBase>> Neighbours { get; set; }

        public IEnumerable<IVertex> GetNeighbours(bool revert = false)
        {
            return Neighbours.Select(n => n.Item1);
        }

        /// <summary>
        /// Filters on the relationship in Item2, so a pair with a null relationship is never
        /// returned.
        /// </summary>
        public IEnumerable<IVertex> GetNeighbours<T>(bool revert = false) where T : class
        {
            return Neighbours.Where(n => n.Item2 is T).Select(n => n.Item1);
        }

        public IEnumerable<IIndexedVertex> GetIndexedNeighbours(bool revert = false)
        {
            return Neighbours.Select(n => n.Item1);
        }

        public IEnumerable<IIndexedVertex> GetIndexedNeighbours<T>(bool revert = false) where T : class
        {
            // ToArray snapshots the result here, whereas the other queries return lazy sequences
            // that reflect later changes to Neighbours.
            return Neighbours.Where(n => n.Item2 is T).Select(n => n.Item1).ToArray();
        }
    }
}
