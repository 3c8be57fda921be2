using System.Collections.Generic;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Models.Connectors
{
    /// <summary>
    /// Routes the lines of a set of associations between items of type T.
    /// </summary>
    public interface IAssociationConnector<T>
    {
        void Connect(ICollection<IAssociation<T>> associations);
    }
}
