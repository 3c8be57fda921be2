/*
 * Exposes a graph as the sequence of its vertices.
 */
using System.Collections.Generic;

namespace UmlDiagramDesigner.Core.Graph
{
    public interface IGraph
    {
        IEnumerable<IVertex> GetVertices();
    }
}
