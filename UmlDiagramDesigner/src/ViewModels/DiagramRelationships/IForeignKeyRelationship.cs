using UmlDiagramDesigner.ViewModels.DependentElements;

namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// A relationship that the source entity holds through a foreign key.
    /// </summary>
    public interface IForeignKeyRelationship
    {
        AttributeViewModel SourceForeignKey { get; set; }
    }
}
