namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// The source entity derives from the target. Inheritances into one parent join one path.
    /// </summary>
    public class InheritanceViewModel : RelationshipViewModelBase
    {
        public override bool IsConnectable => true;

        public override string GetResourceStyleName()
        {
            return "InheritanceRelationshipStyle";
        }
    }
}
