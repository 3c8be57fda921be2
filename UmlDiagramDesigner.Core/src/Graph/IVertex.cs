/*
 * Graph vertex that lists its neighbours, taking a revert flag and, in the generic form, a type
 * argument.
 */
using System.Collections.Generic;

namespace UmlDiagramDesigner.Core.Graph
{
    public interface IVertex
    {
        IEnumerable<IVertex> GetNeighbours(bool revert = false);

        IEnumerable<IVertex> GetNeighbours<T>(bool revert = false)
            where T : class;
    }
}
