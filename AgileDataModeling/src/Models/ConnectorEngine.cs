/*
 * Gathers the relationships of both ends of each of an item's relationships, so it collects the
 * item's own and its neighbours'. Union drops repeats, and the result goes to the injected
 * association connector in one Connect call. The list overload repeats this per item, so a shared
 * relationship is passed once for each item.
 */
using System.Collections.Generic;
using System.Linq;
using AgileDataModeling.Models.Associations;
using AgileDataModeling.Models.Connectors;
using AgileDataModeling.ViewModels.DiagramItems;
using AgileDataModeling.ViewModels.DiagramRelationships;
namespace AgileDataModeling.Models
{
    public class ConnectorEngine : IConnectorEngine
    {
        public ConnectorEngine(IAssociationConnector<DiagramItemViewModelBase> associationConnector)
        {
            AssociationConnector = associationConnector;
        }

        public IAssociationConnector<DiagramItemViewModelBase> AssociationConnector { get; set; }
        public void UpdateConnections(DiagramItemViewModelBase item)
        {
            // Null marks that no relationship was seen, so an item without relationships never
            // calls Connect. The lazy Union chain runs only at ToArray.
            IEnumerable<IAssociation<DiagramItemViewModelBase>> relationships = null;
            foreach (RelationshipViewModelBase relationship in item.Relationships)
            {
                if (relationships == null)
                {
                    relationships = relationship.Target.Relationships;
                    relationships = relationships.Union(relationship.Source.Relationships);
                }
                relationships = relationships.Union(relationship.Source.Relationships);
                relationships = relationships.Union(relationship.Target.Relationships);
            }

            if (relationships != null) AssociationConnector.Connect(relationships.ToArray());
        }

        public void UpdateConnections(IEnumerable<DiagramItemViewModelBase> items)
        {
            foreach (var item in items) UpdateConnections(item);
        }
    }
}
