/*
 * Builds diagram items and relationships by reflection from a public parameterless constructor,
 * then positions or wires them. Items are sized from the toolbox defaults and centred horizontally
 * on the drop point. Relationships get their ends set, and item-to-item links are added to the
 * Relationships collections of both ends. Errors are reported through the dialog service and
 * signalled by a null return. The first three methods also catch exceptions, but the
 * TemporaryRelationship overload does not.
 */
using System;
using System.Windows;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Models.Attributes;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Models
{
    public class DiagramItemFactory
    {
        private readonly IDialogService _dialogService;

        public DiagramItemFactory(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public DiagramItemViewModelBase CreateItem(ToolboxItemViewModel item, Point canvasPosition)
        {
            try
            {
                // Type.EmptyTypes matches only a parameterless public constructor. A type without
                // one returns null with no message shown.
                var constructorInfo = item.DiagramItemType.GetConstructor(Type.EmptyTypes);

                if (constructorInfo == null)
                    return null;

                // If the type does not derive from DiagramItemViewModelBase, this cast throws, and
                // the catch below reports it.
                DiagramItemViewModelBase diagramItem = (DiagramItemViewModelBase) constructorInfo.Invoke(null);

                // Change the default position of the diagram item to the drop position
                diagramItem.LeftPosition = canvasPosition.X - item.DefaultWidth / 2;
                // Left is centred on the drop X, while the top edge sits at the drop Y. A drop at
                // (300,200) with default width 120 gives Left 240 and Top 200.
                diagramItem.TopPosition = canvasPosition.Y;
                diagramItem.Height = item.DefaultHeight;
                diagramItem.Width = item.DefaultWidth;

                return diagramItem;
            }
            catch (Exception ex)
            {
                _dialogService.Display(ex, "Error occured while creating diagram item.");
                return null;
            }
        }

        public RelationshipViewModelBase CreateRelationship(Type relationshipType, DiagramItemViewModelBase source, DiagramItemViewModelBase target)
        {
            try
            {
                // Both ends must carry AssociatableAttribute on their runtime type. A null source
                // or target throws here and is reported by the catch.
                if (!Attribute.IsDefined(source.GetType(), typeof(AssociatableAttribute)) || !Attribute.IsDefined(target.GetType(), typeof(AssociatableAttribute)))
                {
                    _dialogService.Display($"The target {source} is not associatable with other items.");
                    return null;
                }

                var constructorInfo = relationshipType.GetConstructor(Type.EmptyTypes);

                if (constructorInfo == null)
                    return null;

                var relationship = (RelationshipViewModelBase)constructorInfo.Invoke(null);
                
                relationship.Source = source;
                relationship.Target = target;

                // Adding the relationship to both collections makes it reachable from either item.
                source.Relationships.Add(relationship);
                target.Relationships.Add(relationship);

                return relationship;
            }
            catch (Exception ex)
            {
                _dialogService.Display(ex, "Error occured while creating diagram relationship.");
                return null;
            }
        }

        /// <summary>
        /// Creates a relationship whose far end is a canvas point instead of an item. It is not
        /// added to source.Relationships, so the item does not reference it yet.
        /// </summary>
        public RelationshipViewModelBase CreateRelationship(Type relationshipType, DiagramItemViewModelBase source, Point target)
        {
            try
            {
                if (source == null)
                {
                    _dialogService.Display($"Relationship has to be dropped on an item.");
                    return null;
                }

                if (!Attribute.IsDefined(source.GetType(), typeof(AssociatableAttribute)))
                {
                    _dialogService.Display($"The target is not associatable with other items.");
                    return null;
                }

                var constructorInfo = relationshipType.GetConstructor(Type.EmptyTypes);

                if (constructorInfo == null)
                    return null;

                var relationship = (RelationshipViewModelBase)constructorInfo.Invoke(null);

                relationship.Source = source;
                relationship.TargetPoint = target;

                return relationship;
            }
            catch (Exception ex)
            {
                _dialogService.Display(ex, "Error occured while creating diagram relationship.");
                return null;
            }
        }

        /// <summary>
        /// Completes a TemporaryRelationship by copying its Source onto the wrapped
        /// BaseRelationship and attaching the target. A null target throws to the caller, since
        /// there is no catch here.
        /// </summary>
        public RelationshipViewModelBase CreateRelationship(TemporaryRelationship relationship, DiagramItemViewModelBase target)
        {
            if (!Attribute.IsDefined(target.GetType(), typeof(AssociatableAttribute)))
            {
                _dialogService.Display($"The target is not associatable with other items.");
                return null;
            }

            relationship.BaseRelationship.Source = relationship.Source;
            relationship.BaseRelationship.Target = target;

            // The relationship is linked to both ends only after the target passes the attribute
            // check.
            relationship.BaseRelationship.Source.Relationships.Add(relationship.BaseRelationship);
            relationship.BaseRelationship.Target.Relationships.Add(relationship.BaseRelationship);

            return relationship.BaseRelationship;
        }
    }
}
