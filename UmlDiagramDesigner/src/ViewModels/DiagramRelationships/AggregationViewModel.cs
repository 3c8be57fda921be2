/*
 * Gives an aggregation, whose foreign-key handling comes from its base, its own drawing style.
 */
namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    public class AggregationViewModel : ForeignKeyRelationshipViewModelBase
    {
        public override string GetResourceStyleName()
        {
            return "AggregationRelationshipStyle";
        }
    }
}
