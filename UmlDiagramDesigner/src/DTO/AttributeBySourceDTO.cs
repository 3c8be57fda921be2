using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.DTO
{
    /// <summary>
    /// An attribute offered to a view, with the entity it comes from and whether the view selects it.
    /// </summary>
    public class AttributeBySourceDTO
    {
        public AttributeViewModel Attribute { get; set; }

        public EntityDiagramItemViewModel Source { get; set; }

        public bool IsSelected { get; set; }
    }
}
