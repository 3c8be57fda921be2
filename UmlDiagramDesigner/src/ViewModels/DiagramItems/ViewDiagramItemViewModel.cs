/*
 * Keeps a view's offered attributes in step with its outgoing dependencies. Each change to
 * Relationships rebuilds the list from the entities those dependencies point to, unless the item
 * is being deserialized. A rebuilt entry comes back selected only if an earlier entry for the same
 * attribute object was selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Models.Attributes;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.ViewModels.DiagramItems
{
    /// <summary>
    /// A database view. It offers the attributes of the entities it depends on, and selects some.
    /// </summary>
    [Associatable]
    public class ViewDiagramItemViewModel : DiagramItemViewModelBase
    {
        #region Fields

        private ObservableCollection<AttributeBySourceDTO> _attributes = new ObservableCollection<AttributeBySourceDTO>();

        #endregion

        #region Constructors

        public ViewDiagramItemViewModel()
        {
            // While IsDeserializing is true the list is left alone, so attributes set during
            // loading are not overwritten by a rebuild.
            Relationships.CollectionChanged += (sender, args) =>
            {
                if (!IsDeserializing)
                    RefreshAttributes();
            };
        }

        #endregion

        #region Properties - Bindings

        public ObservableCollection<AttributeBySourceDTO> Attributes
        {
            get { return _attributes; }
            set
            {
                _attributes = value;
                // Assigning a new collection raises PropertyChanged so bindings move to the new
                // instance.
                OnPropertyChanged(nameof(Attributes));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists the attributes of every entity this view depends on; entries already listed keep
        /// their selection.
        /// </summary>
        public void RefreshAttributes()
        {
            // The old list is kept to carry selections over. Matching is by attribute reference,
            // so an entity reached through two dependencies lists its attributes twice. If
            // attribute A was selected before, both new entries for A come back selected. Targets
            // that are not entities are dropped by OfType.
            var previous = Attributes;
            Attributes = new ObservableCollection<AttributeBySourceDTO>(
                GetOutgoingRelationships<DependencyViewModel>()
                    .Select(dependency => dependency.Target)
                    .OfType<EntityDiagramItemViewModel>()
                    .SelectMany(entity => entity.Attributes.Select(attribute => new AttributeBySourceDTO
                    {
                        Attribute = attribute,
                        Source = entity,
                        IsSelected = previous.Any(entry => entry.Attribute == attribute && entry.IsSelected)
                    })));
        }

        public override string GetResourceStyleName()
        {
            return "ViewDiagramItemStyle";
        }

        #endregion
    }
}
