/*
 * Exposes a graph whose vertices carry the Index and LowLink values that cycle detection writes.
 */
using System.Collections.Generic;

namespace UmlDiagramDesigner.Core.Graph
{

    public interface IIndexedGraph
    {
        IEnumerable<IIndexedVertex> GetVertices();
    }
}
