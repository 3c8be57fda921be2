using System.Collections.Generic;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Models
{
    /// <summary>
    /// Lays out again the connectors of the relationships around an item.
    /// </summary>
    public interface IConnectorEngine
    {
        void UpdateConnections(DiagramItemViewModelBase item);

        void UpdateConnections(IEnumerable<DiagramItemViewModelBase> items);
    }
}
