using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.ViewModels.Commands;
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
        /// attribute marked as a foreign key that no other relationship of the source holds.
        /// </summary>
        public AttributeViewModel SourceForeignKey
        {
            get
            {
                return _sourceForeignKey ??
                       (Source as EntityDiagramItemViewModel)?.Attributes.FirstOrDefault(att => att.IsForeignKey &&
                           !Source.GetOutgoingRelationships<ForeignKeyRelationshipViewModelBase>()
                               .Any(other => other != this && other._sourceForeignKey == att));
            }
            set
            {
                _sourceForeignKey = value;
                OnPropertyChanged(nameof(SourceForeignKey));
            }
        }

        /// <summary>
        /// Asks the main window to open the relationship dialog for this relationship.
        /// </summary>
        [JsonIgnore]
        public ICommand EditCommand
        {
            get { return new RelayCommand(() => Messenger.Send<ForeignKeyRelationshipViewModelBase>(this), true); }
        }

        /// <summary>
        /// Takes the values confirmed in the relationship dialog. The key joins the source entity's
        /// attributes once.
        /// </summary>
        public void Apply(MultiplicityType sourceMultiplicity, MultiplicityType targetMultiplicity, string middleText,
            AttributeViewModel sourceForeignKey)
        {
            SourceMultiplicity = sourceMultiplicity;
            TargetMultiplicity = targetMultiplicity;
            MiddleText = middleText;
            SourceForeignKey = sourceForeignKey;

            if (Source is EntityDiagramItemViewModel entity && sourceForeignKey != null &&
                !entity.Attributes.Contains(sourceForeignKey))
            {
                entity.Attributes.Add(sourceForeignKey);
            }
        }
    }
}
