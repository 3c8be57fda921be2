/*
 * Gives a composition, whose foreign-key handling comes from its base, its own drawing style.
 */
namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    public class CompositionViewModel : ForeignKeyRelationshipViewModelBase
    {
        public override string GetResourceStyleName()
        {
            return "CompositionRelationshipStyle";
        }
    }
}
