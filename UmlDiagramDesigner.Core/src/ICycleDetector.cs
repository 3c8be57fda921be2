/*
 * Finds groups of vertices forming cycles in an indexed graph, each group as a list, with a
 * generic form taking a type argument.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Core
{
    public interface ICycleDetector
    {
        IReadOnlyCollection<IList<IIndexedVertex>> DetectCycles(IIndexedGraph graph);
        IReadOnlyCollection<IList<IIndexedVertex>> DetectCycles<T>(IIndexedGraph graph) where T : class;
    }
}
