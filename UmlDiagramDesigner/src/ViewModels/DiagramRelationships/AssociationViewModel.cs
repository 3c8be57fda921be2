/*
 * Gives an association, whose foreign-key handling comes from its base, its own drawing style.
 */
namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    public class AssociationViewModel : ForeignKeyRelationshipViewModelBase
    {
        public override string GetResourceStyleName()
        {
            return "AssociationRelationshipStyle";
        }
    }
}
