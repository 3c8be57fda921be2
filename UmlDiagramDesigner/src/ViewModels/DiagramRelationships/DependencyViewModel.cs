namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// The source item depends on the target; a view depends on the entities it selects from.
    /// </summary>
    public class DependencyViewModel : RelationshipViewModelBase
    {
        public override string GetResourceStyleName()
        {
            return "DependencyRelationshipStyle";
        }
    }
}
