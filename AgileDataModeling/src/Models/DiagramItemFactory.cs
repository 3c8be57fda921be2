/*
 * Builds diagram item and relationship view models from runtime types by invoking their
 * parameterless constructors, then sets their position, size or endpoints. Relationships joining
 * two items are added to both items' Relationships collections, so each end holds the same
 * instance. A relationship started from one item can instead end at a free point, and a pending
 * TemporaryRelationship can later be finished against a target item. Failures are shown through
 * the message box service and the caller gets null.
 */
using System;
using System.Windows;
using AgileDataModeling.Models.Associations;
using AgileDataModeling.Services;
using AgileDataModeling.ViewModels;
using AgileDataModeling.ViewModels.DiagramItems;
using AgileDataModeling.ViewModels.DiagramRelationships;

namespace AgileDataModeling.Models
{
    public class DiagramItemFactory
    {
        private IMessageBoxService _messageBoxService;

        public DiagramItemFactory(IMessageBoxService messageBoxService)
        {
            _messageBoxService = messageBoxService;
        }

        /// <summary>
        /// A type with no public parameterless constructor returns null without any message. A type
        /// that is not a DiagramItemViewModelBase fails the cast and is reported by the catch
        /// block.
        /// </summary>
        public DiagramItemViewModelBase CreateItem(ToolboxItemViewModel item, Point canvasPosition)
        {
            try
            {
                var ctor = item.DiagramItemType.GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                    return null;

                var instance = (DiagramItemViewModelBase)ctor.Invoke(null);
                // Centres the item horizontally on the drop point while its top edge sits at the
                // drop Y; for example, a drop at X=300 with DefaultWidth 100 gives LeftPosition
                // 250.
                instance.LeftPosition = canvasPosition.X - item.DefaultWidth / 2;
                instance.TopPosition = canvasPosition.Y;
                instance.Height = item.DefaultHeight;
                instance.Width = item.DefaultWidth;

                return instance;
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside a constructor reach here wrapped in a
                // TargetInvocationException by ConstructorInfo.Invoke.
                _messageBoxService.Display(ex, "Error occured while creating diagram item.");
            }

            return null;
        }

        public RelationshipViewModelBase CreateRelationship(Type relationshipType, DiagramItemViewModelBase source,
            DiagramItemViewModelBase target)
        {
            try
            {
                // A null source or target also fails these `is` checks, so it gets this message
                // rather than an exception.
                if (!(source is IAssociatableItem) || !(target is IAssociatableItem))
                {
                    _messageBoxService.Display("The target is not associatable with other items.");
                    return null;
                }

                var ctor = relationshipType.GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                    return null;

                var instance = (RelationshipViewModelBase)ctor.Invoke(null);
                instance.Source = source;
                instance.Target = target;
                // Both ends register the relationship so either item can reach it, for example
                // when it is moved or removed.
                source.Relationships.Add(instance);
                target.Relationships.Add(instance);

                return instance;
            }
            catch (Exception ex)
            {
                _messageBoxService.Display(ex, "Error occured while creating diagram relationship.");
            }

            return null;
        }

        /// <summary>
        /// Creates a relationship whose far end is a canvas point. Unlike the item-to-item
        /// overload, it is not added to the source's Relationships here.
        /// </summary>
        public RelationshipViewModelBase CreateRelationship(Type relationshipType, DiagramItemViewModelBase source,
            Point target)
        {
            try
            {
                // Null is checked first so a drop on empty canvas gets its own message instead of
                // the generic one.
                if (source == null)
                {
                    _messageBoxService.Display("Relationship has to be dropped on an item.");
                    return null;
                }

                if (!(source is IAssociatableItem))
                {
                    _messageBoxService.Display("The target is not associatable with other items.");
                    return null;
                }

                var ctor = relationshipType.GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                    return null;

                var instance = (RelationshipViewModelBase)ctor.Invoke(null);
                instance.Source = source;
                instance.TargetPoint = target;

                return instance;
            }
            catch (Exception ex)
            {
                _messageBoxService.Display(ex, "Error occured while creating diagram relationship.");
            }

            return null;
        }

        /// <summary>
        /// Completes a pending relationship by linking its BaseRelationship to the target and to
        /// the temporary relationship's Source. This overload has no try/catch, so exceptions reach
        /// the caller.
        /// </summary>
        public RelationshipViewModelBase CreateRelationship(TemporaryRelationship relationship,
            DiagramItemViewModelBase target)
        {
            if (!(target is IAssociatableItem))
            {
                _messageBoxService.Display("The target is not associatable with other items.");
                return null;
            }

            // Both endpoints are set before registration because the next two lines reach the
            // items through the relationship's Source and Target.
            relationship.BaseRelationship.Source = relationship.Source;
            relationship.BaseRelationship.Target = target;
            relationship.BaseRelationship.Source.Relationships.Add(relationship.BaseRelationship);
            relationship.BaseRelationship.Target.Relationships.Add(relationship.BaseRelationship);

            return relationship.BaseRelationship;
        }
    }
}
