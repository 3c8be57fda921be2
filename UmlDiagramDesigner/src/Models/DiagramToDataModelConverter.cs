/*
 * Turns the canvas view model into a data-model Diagram made of classes and views. Each entity and
 * view is converted at most once per name. The two name-keyed sets hold the objects already built,
 * so relationships that point back at each other reuse those instances instead of recursing
 * forever. Classes, primary keys, foreign keys and triggers point back to their owning Class, and
 * view attributes point to the Class they came from. Convert clears the shared sets first, so one
 * call must finish before the next starts on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;
using UmlDiagramDesigner.DTO;

namespace UmlDiagramDesigner.Models
{
	public class DiagramToDataModelConverter
	{
        /// <summary>
        /// Used only when the canvas name is null; an empty name is kept as it is.
        /// </summary>
        public const string DefaultDiagramName = "UnknownProject";
        /// <summary>
        /// Cache keyed by Name, checked with a linear search; it lives from one Initialize call to
        /// the end of the Convert call that made it.
        /// </summary>
        private readonly HashSet<Class> _convertedClasses;
        private readonly HashSet<View> _convertedViews;

        public DiagramToDataModelConverter()
        {
            this._convertedClasses = new HashSet<Class>();
            this._convertedViews = new HashSet<View>();
        }

        public Diagram Convert(CanvasViewModel visualDiagram)
        {
            this.Initialize();

            // The initializer runs Classes before Views, so the attributes of each view resolve to
            // the same Class objects that appear in Classes.
            Diagram dataDiagram = new Diagram()
            {
                Name = visualDiagram.Name ?? DefaultDiagramName,

                Classes = visualDiagram.Items.OfType<EntityDiagramItemViewModel>()
                    .Select(entity => ConvertToClass(entity))
                    .ToArray(),

                Views = visualDiagram.Items.OfType<ViewDiagramItemViewModel>()
                    .Select(view => ConvertToView(view))
                    .ToArray()
            };

            return dataDiagram;
        }

        private void Initialize()
        {
            this._convertedClasses.Clear();
            this._convertedViews.Clear();
        }

        private View ConvertToView(ViewDiagramItemViewModel diagramView)
        {
            // A second view with the same name returns the first result, so its own attribute
            // selection is ignored.
            View existing = _convertedViews.FirstOrDefault(view => view.Name == diagramView.Name);

            if (existing != null)
            {
                return existing;
            }

            View result = new View()
            {
                Name = diagramView.Name,

                Attributes = diagramView.Attributes
                    .Where(att => att.IsSelected)
                    .Select(attributeBySource => ConvertToAttribute(attributeBySource))
                    .ToArray()
            };

            this._convertedViews.Add(result);

            return result;
        }

        private DataAttribute ConvertToAttribute(AttributeBySourceDTO attributeBySource)
        {
            // PartOf goes through the class cache, so it is the shared Class instance rather than
            // a copy.
            DataAttribute result = new DataAttribute()
            {
                Name = attributeBySource.Attribute.Name,
                PartOf = ConvertToClass(attributeBySource.Source),
                DataType = attributeBySource.Attribute.DataType,
                Constraints = new HashSet<Constraint>(ExtractConstraints(attributeBySource.Attribute))
            };

            return result;
        }

        private DataAttribute ConvertToAttribute(AttributeViewModel attributeViewModel, Class source)
        {
            DataAttribute result = new DataAttribute()
            {
                Name = attributeViewModel.Name,
                PartOf = source,
                DataType = attributeViewModel.DataType,
                Constraints = new HashSet<Constraint>(ExtractConstraints(attributeViewModel))
            };

            return result;
        }

        private Class ConvertToClass(EntityDiagramItemViewModel entityViewModel)
        {
            // Two entities with the same name share the Class built from whichever one is
            // converted first.
            Class result = _convertedClasses.FirstOrDefault(@class => @class.Name == entityViewModel.Name);

            if (result != null)
            {
                return result;
            }

            result = new Class()
            {
                Name = entityViewModel.Name,
                
            };

            // The class is cached before any relationship is followed. If A inherits B, converting
            // A converts B, and B's incoming inheritance asks for A again; that call hits the
            // cache and gets this partly built A. Without this order, the recursion would never
            // end.
            this._convertedClasses.Add(result);

            // PrimaryKey stays null when no attribute is flagged; only the first flagged attribute
            // is used.
            result.PrimaryKey = ConvertToPrimaryKey(
                entityViewModel.Attributes.FirstOrDefault(att => att.IsPrimaryKey),
                result);

            // Only the first outgoing inheritance becomes the Ancestor; any others are ignored.
            InheritanceViewModel inheritance = entityViewModel.GetOutgoingRelationships<InheritanceViewModel>()
                .FirstOrDefault();
          
            if (inheritance != null)
            {
                result.Ancestor = DetermineInheritedClass(inheritance);
            }

            InheritanceViewModel[] children = entityViewModel.GetIncomingRelationships<InheritanceViewModel>()
                .ToArray();

            // Children is assigned only when there are incoming inheritances; otherwise it keeps
            // whatever the Class type defaults it to.
            if (children.Any())
            {
                result.Children = DetermineChildClasses(children);
            }

            // Key attributes are left out here because the primary key is set above and foreign
            // keys are rebuilt from relationships below.
            result.Attributes = entityViewModel.Attributes
                .Where(att => !att.IsForeignKey && !att.IsPrimaryKey)
                .Select(att => ConvertToAttribute(att, result))
                .ToArray();

            result.Associations = entityViewModel.GetOutgoingRelationships<AssociationViewModel>()
                .Select(rel => ExtractForeignKey(rel, result))
                .ToArray();

            result.Aggregations = entityViewModel.GetOutgoingRelationships<AggregationViewModel>()
                .Select(rel => ExtractForeignKey(rel, result))
                .ToArray();

            result.Compositions = entityViewModel.GetOutgoingRelationships<CompositionViewModel>()
                .Select(rel => ExtractForeignKey(rel, result))
                .ToArray();

            result.Triggers = entityViewModel.Triggers
                .Select(trigger => ConvertToTrigger(trigger, result))
                .ToArray();

            return result;
        }

        private ICollection<Class> DetermineChildClasses(ICollection<InheritanceViewModel> children)
        {
            // Inheritances whose Source is not an entity are dropped without error.
            return children.Select(inheritance => inheritance.Source)
                .OfType<EntityDiagramItemViewModel>()
                .Select(entity => ConvertToClass(entity))
                .ToList();
        }

        /// <summary>
        /// Each flag is checked separately, so an attribute marked both not-null and nullable gets
        /// both constraints.
        /// </summary>
        private IEnumerable<Constraint> ExtractConstraints(AttributeViewModel attribute)
        {
            HashSet<Constraint> constrains = new HashSet<Constraint>();

            if (attribute.IsAutoGenerated)
            {
                constrains.Add(new AutoGeneratedConstraint());
            }

            if (attribute.IsNotNull)
            {
                constrains.Add(new NotNullConstraint());
            }

            if (attribute.IsNullable)
            {
                constrains.Add(new NullableConstraint());
            }

            return constrains;
        }

        private PrimaryKey ConvertToPrimaryKey(AttributeViewModel attribute, Class source)
        {
            // A missing key gives null, not an error, which lets classes without a primary key
            // convert.
            if (attribute == null) { return null; }

            if (!attribute.IsPrimaryKey)
            {
                throw new ArgumentException("AttributeViewModel parameter has to be a primary key.");
            }

            PrimaryKey result = new PrimaryKey()
            {
                Name = attribute.Name,
                DataType = attribute.DataType,
                Constraints = new HashSet<Constraint>(ExtractConstraints(attribute)),
                PartOf = source
            };

            return result;
        }

        /// <summary>
        /// Throws ArgumentException when the relationship lacks IForeignKeyRelationship or either
        /// end is not an entity.
        /// </summary>
        private ForeignKeyConstraint ExtractForeignKey<TRelationship>(TRelationship relationship, Class source)
            where TRelationship: RelationshipViewModelBase
        {
            if (!(relationship is IForeignKeyRelationship))
            {
                throw new ArgumentException("relationship has to implement IForeignKeyRelationship.");
            }

            EntityDiagramItemViewModel target = relationship.Target as EntityDiagramItemViewModel;
            EntityDiagramItemViewModel sourceEntity = relationship.Source as EntityDiagramItemViewModel;

            if (target == null)
            {
                throw new ArgumentException("Target property of relationship has to be of type EntityDiagramItemViewModel");
            }

            if (sourceEntity == null)
            {
                throw new ArgumentException("Source property of relationship has to be of type EntityDiagramItemViewModel");
            }

            AttributeViewModel attribute = ((IForeignKeyRelationship)relationship).SourceForeignKey;

            // References is a new PrimaryKey built from the target's key attribute, not the target
            // Class's own PrimaryKey object. First throws InvalidOperationException if the target
            // has no primary key.
            ForeignKeyConstraint result = new ForeignKeyConstraint()
            {
                Name = attribute.Name,
                DataType = attribute.DataType,
                PartOf = source,
                SourceMultiplicity = relationship.SourceMultiplicity,
                TargetMultiplicity = relationship.TargetMultiplicity,
                References = ConvertToPrimaryKey(
                    target.Attributes.First(att => att.IsPrimaryKey), 
                    ConvertToClass(target))
            };

            return result;
        }

        private Class DetermineInheritedClass(InheritanceViewModel inheritance)
        {
            // A target that is not an entity fails loudly here, whereas non-entity children are
            // filtered out.
            EntityDiagramItemViewModel target = inheritance.Target as EntityDiagramItemViewModel;

            if (target == null)
            {
                throw new ArgumentException("Inheritance must have a Target property of type EntityDiagramItemViewModel set.");
            }

            return ConvertToClass(target);
        }

        private Trigger ConvertToTrigger(TriggerViewModel triggerViewModel, Class onTable)
        {
            Trigger result = new Trigger()
            {
                Name = triggerViewModel.Name,
                Event = triggerViewModel.Event,
                OnTable = onTable
            };

            return result;
        }
    }
}
