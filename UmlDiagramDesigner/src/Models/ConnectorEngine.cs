using System.Collections.Generic;
using System.Linq;
using UmlDiagramDesigner.Core.Graph;
using UmlDiagramDesigner.Models.Connectors;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.Models
{
    public class ConnectorEngine : IConnectorEngine
    {
        private IAssociationConnector<DiagramItemViewModelBase> _associationConnector;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorEngine"/> class.
        /// </summary>
        /// <param name="associationConnector">The association connector.</param>
        public ConnectorEngine(IAssociationConnector<DiagramItemViewModelBase> associationConnector)
        {
            AssociationConnector = associationConnector;
        }

        /// <summary>
        /// Gets or sets the association connector.
        /// </summary>
        /// <value>
        /// The association connector.
        /// </value>
        public IAssociationConnector<DiagramItemViewModelBase> AssociationConnector
        {
            get { return _associationConnector; }
            set { _associationConnector = value; }
        }

        /// <summary>
        /// Updates the connection.
        /// </summary>
        /// <param name="item">The item.</param>
        public void UpdateConnections(DiagramItemViewModelBase item)
        {
            // Collects every relationship of both ends of each relationship of the item. This way,
            // connections of neighbouring items are laid out again as well.
            IEnumerable<IAssociation<DiagramItemViewModelBase>> relationshipsToUpdate = null;

            foreach (var relationship in item.Relationships)
            {
                if (relationshipsToUpdate == null)
                {
                    // Init relationship
                    relationshipsToUpdate = relationship.Target.Relationships;
                    // Union drops duplicates and is deferred until ToArray runs.
                    relationshipsToUpdate = relationshipsToUpdate.Union(relationship.Source.Relationships);
                }

                relationshipsToUpdate = relationshipsToUpdate.Union(relationship.Source.Relationships);
                relationshipsToUpdate = relationshipsToUpdate.Union(relationship.Target.Relationships);
            }

            // An item without relationships leaves this null, and Connect is not called.
            if (relationshipsToUpdate != null)
                AssociationConnector.Connect(relationshipsToUpdate.ToArray());
        }

        /// <summary>
        /// Updates the connections.
        /// </summary>
        /// <param name="items">The items.</param>
        public void UpdateConnections(IEnumerable<DiagramItemViewModelBase> items)
        {
            // Items sharing neighbours have those connections updated once per item.
            foreach (var item in items)
                UpdateConnections(item);
        }
    }
}
