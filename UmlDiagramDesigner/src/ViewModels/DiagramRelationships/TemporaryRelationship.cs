namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// A relationship still being dragged: a plain line from where the drag started to the pointer,
    /// wrapping the relationship that is completed on drop.
    /// </summary>
    public class TemporaryRelationship : RelationshipViewModelBase
    {
        public TemporaryRelationship(RelationshipViewModelBase baseRelationship)
        {
            BaseRelationship = baseRelationship;
            Source = baseRelationship.Source;
            SourcePoint = baseRelationship.TargetPoint;
            TargetPoint = baseRelationship.TargetPoint;
        }

        public RelationshipViewModelBase BaseRelationship { get; }

        public override string GetResourceStyleName()
        {
            return "TemporaryRelationshipStyle";
        }
    }
}
