/*
 * Vertex with Index and LowLink values that TarjansAlgorithm overwrites on each run, plus
 * neighbour lookups that return indexed vertices, with a revert flag and an optional type
 * argument.
 */
using System.Collections.Generic;

namespace UmlDiagramDesigner.Core.Graph
{
    public interface IIndexedVertex : IVertex
    {
        int Index { get; set; }

        int LowLink { get; set; }

        IEnumerable<IIndexedVertex> GetIndexedNeighbours(bool revert = false);

        IEnumerable<IIndexedVertex> GetIndexedNeighbours<T>(bool revert = false)
            where T : class;
    }
}
