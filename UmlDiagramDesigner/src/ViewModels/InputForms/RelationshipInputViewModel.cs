/*
 * Builds the form that edits an existing relationship between two diagram items. It copies the
 * relationship's end names, multiplicities and middle text into bindable properties, and for an
 * entity target it prepares the key pair: the target's primary key and the source's foreign key,
 * taken from the relationship or generated. Changes to the multiplicities or middle text
 * re-announce Relationship, which builds a new preview shape on each read by looking up the
 * relationship's runtime type. Before the form accepts, the source entity's attributes, with the
 * foreign key counted once, go through EntityValidator; cancelling may depend on that key already
 * belonging to the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Models.DiagramValidation;
using UmlDiagramDesigner.Models.Shapes;
using UmlDiagramDesigner.Services;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;
using ValidationResult = UmlDiagramDesigner.Models.DiagramValidation.ValidationResult;

namespace UmlDiagramDesigner.ViewModels.InputForms
{
    public class RelationshipInputViewModel : InputFormViewModelBase
    {
        #region Fields

        /// <summary>
        /// Backing fields for the bound properties; the constructor taking a relationship fills
        /// them from that relationship.
        /// </summary>
        private string _sourceName;
        private string _targetName;
        private MultiplicityType _targetMultiplicity;
        private MultiplicityType _sourceMultiplicity;
        private string _middleText;
        /// <summary>
        /// Runtime type of the edited relationship, used as the lookup key into _shapesByType.
        /// </summary>
        private readonly Type _relationshipType;
        /// <summary>
        /// Maps a relationship view model type to a factory, so each preview is a fresh shape
        /// object.
        /// </summary>
        private readonly Dictionary<Type, Func<RelationshipShapeBase>> _shapesByType;
        private AttributeViewModel _targetPrimaryKey;
        private AttributeViewModel _sourceForeignKey;
        /// <summary>
        /// Relationship being edited; validation and cancelling read its Source and interfaces.
        /// </summary>
        private readonly RelationshipViewModelBase _relationship;
        private readonly IDialogService _dialogService;
        private readonly EntityValidator _entityValidator = new EntityValidator();

        #endregion

        #region Constructors

        public RelationshipInputViewModel()
        {
        }

        public RelationshipInputViewModel(RelationshipViewModelBase relationship)
        {
            _relationship = relationship;
            _dialogService = new WpfDialogService();

            // A relationship may still lack a target, in which case TargetName and both keys stay
            // null.
            if (relationship.Target != null)
            {
                TargetName = relationship.Target.Name;
                if (relationship.Target is EntityDiagramItemViewModel targetEntity)
                {
                    InitializeKeyConstraints(relationship, targetEntity);
                }
            }

            // Built here, ahead of the setters below, which also announce Relationship.
            _shapesByType = CreateShapesByTypeDictionary();

            SourceName = relationship.Source.Name;
            SourceMultiplicity = relationship.SourceMultiplicity;
            TargetMultiplicity = relationship.TargetMultiplicity;
            // A null middle text becomes empty so the preview and bindings receive a string.
            MiddleText = relationship.MiddleText ?? string.Empty;
            _relationshipType = relationship.GetType();
        }

        /// <summary>
        /// Chooses the key pair shown by the form; the cast below requires any relationship with an
        /// entity target to implement IForeignKeyRelationship.
        /// </summary>
        private void InitializeKeyConstraints(RelationshipViewModelBase relationship, EntityDiagramItemViewModel entity)
        {
            // First attribute flagged as primary key, or null when the entity has none.
            TargetPrimaryKey = entity.Attributes
                .FirstOrDefault(att => att.IsPrimaryKey);

            var foreignKeyRelationship = (IForeignKeyRelationship)relationship;
            // An existing foreign key is reused; otherwise one is generated only when a primary
            // key exists, else SourceForeignKey stays null.
            if (foreignKeyRelationship.SourceForeignKey != null)
            {
                SourceForeignKey = foreignKeyRelationship.SourceForeignKey;
            }
            else if (TargetPrimaryKey != null)
            {
                // The name joins entity and key names, e.g. target "Order" with key "Id" gives
                // "OrderId"; the data type is copied from the primary key.
                SourceForeignKey = new AttributeViewModel
                {
                    Name = $"{entity.Name}{TargetPrimaryKey.Name}",
                    DataType = TargetPrimaryKey.DataType,
                    IsForeignKey = true
                };
            }
        }

        #endregion

        #region Properties - Bindings

        public string SourceName
        {
            get { return _sourceName; }
            set
            {
                _sourceName = value;
                OnPropertyChanged(nameof(SourceName));
            }
        }

        public string TargetName
        {
            get { return _targetName; }
            set
            {
                _targetName = value;
                OnPropertyChanged(nameof(TargetName));
            }
        }

        public AttributeViewModel SourceForeignKey
        {
            get { return _sourceForeignKey; }
            set
            {
                _sourceForeignKey = value;
                OnPropertyChanged(nameof(SourceForeignKey));
            }
        }

        public AttributeViewModel TargetPrimaryKey
        {
            get { return _targetPrimaryKey; }
            set
            {
                _targetPrimaryKey = value;
                OnPropertyChanged(nameof(TargetPrimaryKey));
            }
        }

        /// <summary>
        /// Not cached: each read creates and styles a new shape from the current values.
        /// </summary>
        public RelationshipShapeBase Relationship => CreateRelationshipShape();

        public MultiplicityType SourceMultiplicity
        {
            get { return _sourceMultiplicity; }
            set
            {
                _sourceMultiplicity = value;
                OnPropertyChanged(nameof(SourceMultiplicity));
                // The preview shows the multiplicities, so it must be rebuilt when they change.
                OnPropertyChanged(nameof(Relationship));
            }
        }

        public MultiplicityType TargetMultiplicity
        {
            get { return _targetMultiplicity; }
            set
            {
                _targetMultiplicity = value;
                OnPropertyChanged(nameof(TargetMultiplicity));
                OnPropertyChanged(nameof(Relationship));
            }
        }

        public string MiddleText
        {
            get { return _middleText; }
            set
            {
                _middleText = value;
                OnPropertyChanged(nameof(MiddleText));
                OnPropertyChanged(nameof(Relationship));
            }
        }

        #endregion

        #region Methods

        private Dictionary<Type, Func<RelationshipShapeBase>> CreateShapesByTypeDictionary()
        {
            return new Dictionary<Type, Func<RelationshipShapeBase>>
            {
                { typeof(AssociationViewModel), () => new AssociationShape()},
                { typeof(AggregationViewModel), () => new AggregationShape()},
                { typeof(CompositionViewModel), () => new CompositionShape()},
            };
        }

        private RelationshipShapeBase CreateRelationshipShape()
        {
            // Relationship types missing from the map get no preview (null).
            if (!_shapesByType.ContainsKey(_relationshipType)) return null;

            var relShape = _shapesByType[_relationshipType].Invoke();
            // A horizontal line from x 20 to x 440 at y 35, i.e. 420 units long.
            relShape.X1 = 20;
            relShape.Y1 = 35;
            relShape.X2 = 440;
            relShape.Y2 = 35;
            relShape.Stroke = Brushes.Black;
            relShape.StrokeThickness = 1;
            // The line's end labels are the multiplicities converted to text.
            relShape.SourceText = SourceMultiplicity.GetString();
            relShape.MiddleText = MiddleText;
            relShape.TargetText = TargetMultiplicity.GetString();
            relShape.FontSize = 13;

            return relShape;
        }

        /// <summary>
        /// A source that is not an entity has no attributes to check and always passes.
        /// </summary>
        protected override bool ValidateInputData()
        {
            if (_relationship.Source is EntityDiagramItemViewModel entity)
            {
                // With no key (no target primary key, or a view target), only the attributes are validated.
                var validationResult = _entityValidator.Validate(entity.Attributes.Where(att => att != SourceForeignKey)
                    .Union(new[] { SourceForeignKey }.Where(key => key != null))
                    .ToArray());

                if (!validationResult.Successful)
                {
                    // On failure the error is shown in a dialog and the input is rejected.
                    _dialogService.Display(validationResult.ErrorMessage);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For foreign key relationships, cancelling is allowed only once a valid key already
        /// belongs to the source entity; a source that is not an entity holds no key and may cancel.
        /// </summary>
        protected override bool CanCancel()
        {
            if (_relationship is IForeignKeyRelationship && _relationship.Source is EntityDiagramItemViewModel entity)
            {
                // The key must exist, pass its own IsValid check and already be one of the source
                // entity's attributes.
                return SourceForeignKey != null && SourceForeignKey.IsValid() && entity.Attributes.Contains(SourceForeignKey);
            }

            return true;
        }

        #endregion
    }
}
