using System.Collections.Generic;
using UmlDiagramDesigner.ViewModels;

namespace UmlDiagramDesigner.DAL.Serialization
{
    /// <summary>
    /// Turns a diagram's items into text and back, keeping relationships linked to their ends.
    /// </summary>
    public interface ISerializer
    {
        string Serialize(IEnumerable<DiagramEntityViewModelBase> items);

        IEnumerable<DiagramEntityViewModelBase> Deserialize(string text);

        /// <summary>
        /// Reads the items from the diagram file the serializer is set to.
        /// </summary>
        IEnumerable<DiagramEntityViewModelBase> Deserialize();
    }
}
