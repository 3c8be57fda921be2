using System.Linq;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;

namespace UmlDiagramDesigner.ViewModels.DiagramRelationships
{
    /// <summary>
    /// Base of association, aggregation and composition: the source entity refers to the target
    /// through a foreign key.
    /// </summary>
    public abstract class ForeignKeyRelationshipViewModelBase : RelationshipViewModelBase, IForeignKeyRelationship
    {
        private AttributeViewModel _sourceForeignKey;

        /// <summary>
        /// The key chosen in the relationship dialog; until one is chosen, the source entity's
        /// attribute marked as a foreign key.
        /// </summary>
        public AttributeViewModel SourceForeignKey
        {
            get
            {
                return _sourceForeignKey ??
                       (Source as EntityDiagramItemViewModel)?.Attributes.FirstOrDefault(att => att.IsForeignKey);
            }
            set
            {
                _sourceForeignKey = value;
                OnPropertyChanged(nameof(SourceForeignKey));
            }
        }
    }
}
