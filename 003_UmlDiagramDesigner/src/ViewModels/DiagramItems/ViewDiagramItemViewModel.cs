using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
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
        private bool _isDeserializing;

        #endregion

        #region Constructors

        public ViewDiagramItemViewModel()
        {
            Relationships.CollectionChanged += (sender, args) =>
            {
                if (!_isDeserializing)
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

        /// <summary>
        /// A loaded view keeps the attribute list it was saved with: while it is read, its
        /// relationships are not yet linked to their ends.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            _isDeserializing = true;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _isDeserializing = false;
        }

        public override string GetResourceStyleName()
        {
            return "ViewDiagramItemStyle";
        }

        #endregion
    }
}
