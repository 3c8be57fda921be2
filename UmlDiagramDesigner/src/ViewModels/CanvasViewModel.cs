/*
 * Keeps one diagram's entities in Items and ties them together. Adding or removing entries hooks
 * or unhooks item geometry changes, and each geometry change, or each new relationship with both
 * ends, makes the connector engine route that item's connections again. Creation goes through a
 * DiagramItemFactory built anew with the current DialogService on every use. Deletion and
 * selection arrive as Messenger messages registered in the constructor, so Unregister must be
 * called before a canvas is dropped or it goes on handling them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Graph;
using Messenger = UmlDiagramDesigner.Core.Messenger;
using UmlDiagramDesigner.DTO;
using UmlDiagramDesigner.Helpers;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.Models.Connectors;
using UmlDiagramDesigner.Models.PathFinders;
using UmlDiagramDesigner.Services;
using UmlDiagramDesigner.ViewModels.Commands;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.ViewModels
{
    /// <summary>
    /// One diagram on the canvas: its items and relationships, how they are placed, connected,
    /// selected and deleted, and their connectors routed again when an item moves.
    /// </summary>
    public class CanvasViewModel : ViewModelBase, IIndexedGraph
    {
        #region Fields

        private string _name;
        private ObservableCollection<DiagramEntityViewModelBase> _items;
        private readonly IConnectorEngine _connectorEngine =
            new ConnectorEngine(new TypeConnector(new OrthogonalPathFinder()));

        #endregion

        #region Constructors

        public CanvasViewModel()
        {
            Items = new ObservableCollection<DiagramEntityViewModelBase>();
            // Every registered canvas receives each message; the handlers check Items first, so a
            // canvas ignores entities it does not hold.
            Messenger.Register<DeleteEntityDTO>(this, OnDeleteEntity);
            Messenger.Register<DiagramItemViewModelBase>(this, OnItemSelected);
        }

        #endregion

        #region Properties - Bindings

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The items and relationships of the diagram; never null.
        /// </summary>
        public ObservableCollection<DiagramEntityViewModelBase> Items
        {
            get { return _items; }
            set
            {
                // The old collection is unhooked so its later changes no longer reach this canvas.
                if (_items != null)
                {
                    _items.CollectionChanged -= OnItemsChanged;
                    foreach (var item in _items.OfType<DiagramItemViewModelBase>())
                        item.PropertyChanged -= OnItemPropertyChanged;
                }

                // A null value becomes an empty collection. Items already present are hooked here
                // because CollectionChanged only reports later changes; relationships already
                // present are not routed.
                _items = value ?? new ObservableCollection<DiagramEntityViewModelBase>();
                _items.CollectionChanged += OnItemsChanged;
                foreach (var item in _items.OfType<DiagramItemViewModelBase>())
                    item.PropertyChanged += OnItemPropertyChanged;
                OnPropertyChanged(nameof(Items));
            }
        }

        [JsonIgnore]
        public IDialogService DialogService { get; set; } = new WpfDialogService();

        [JsonIgnore]
        public ICommand SelectItemsInSelectionBoxCommand
        {
            // A new command is built on each read; its parameter must be a boxed Rect or the cast
            // throws.
            get { return new RelayCommand(box => SelectItemsInSelectionBox((Rect)box)); }
        }

        [JsonIgnore]
        public ICommand DeleteSelectedItemsCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // ToArray takes a snapshot because each DeleteCommand sends a message that
                    // OnDeleteEntity answers by removing from Items, and changing the collection
                    // while enumerating it throws.
                    foreach (var entity in Items.Where(entity => entity.IsSelected).ToArray())
                        entity.DeleteCommand.Execute(null);
                }, true);
            }
        }

        /// <summary>
        /// A fresh factory on each use, so a DialogService set later is the one it gets.
        /// </summary>
        private DiagramItemFactory Factory => new DiagramItemFactory(DialogService);

        #endregion

        #region Methods

        /// <summary>
        /// Creates the toolbox's item at the canvas point and adds it.
        /// </summary>
        public DiagramItemViewModelBase AddItem(ToolboxItemViewModel toolboxItem, Point canvasPosition)
        {
            var item = Factory.CreateItem(toolboxItem, canvasPosition);
            // When the factory returns null, nothing is added and null is returned.
            if (item != null)
                Items.Add(item);
            return item;
        }

        /// <summary>
        /// Connects two items with a relationship of the given type.
        /// </summary>
        public RelationshipViewModelBase Connect(Type relationshipType, DiagramItemViewModelBase source,
            DiagramItemViewModelBase target)
        {
            return AddRelationship(Factory.CreateRelationship(relationshipType, source, target));
        }

        /// <summary>
        /// Starts dragging a relationship from the item under the point.
        /// </summary>
        public TemporaryRelationship StartRelationship(Type relationshipType, Point point)
        {
            // Null when no item lies under the point; the factory then decides, and a null
            // relationship means no drag starts.
            var source = Items.OfType<DiagramItemViewModelBase>().GetTopIntersectingItem(point);
            var relationship = Factory.CreateRelationship(relationshipType, source, point);
            if (relationship == null)
                return null;

            var temporaryRelationship = new TemporaryRelationship(relationship);
            // Added to Items so the dragged relationship is shown until CompleteRelationship
            // removes it.
            Items.Add(temporaryRelationship);
            return temporaryRelationship;
        }

        /// <summary>
        /// Ends the drag: the relationship is completed on the item under the point; a drop beside
        /// every item drops the relationship.
        /// </summary>
        public RelationshipViewModelBase CompleteRelationship(TemporaryRelationship temporaryRelationship, Point point)
        {
            // Removed before the target check, so a drop beside every item leaves nothing behind.
            Items.Remove(temporaryRelationship);
            var target = Items.OfType<DiagramItemViewModelBase>().GetTopIntersectingItem(point);
            return target == null ? null : AddRelationship(Factory.CreateRelationship(temporaryRelationship, target));
        }

        private RelationshipViewModelBase AddRelationship(RelationshipViewModelBase relationship)
        {
            if (relationship != null)
                Items.Add(relationship);
            return relationship;
        }

        /// <summary>
        /// Selects the items that meet the box and clears the selection of everything else.
        /// </summary>
        private void SelectItemsInSelectionBox(Rect box)
        {
            // The casts truncate: a box at X 10.7 with width 5.9 becomes X 10 with width 5,
            // matching the whole-pixel bounds of Rectangle.
            var area = new System.Drawing.Rectangle((int)box.X, (int)box.Y, (int)box.Width, (int)box.Height);
            // Relationships are always deselected. An item that only shares an edge with the box
            // does not intersect it; for example, an item at X 0 with width 10 against a box at X
            // 10.
            foreach (var entity in Items)
                entity.IsSelected = entity is DiagramItemViewModelBase item && item.Rectangle.IntersectsWith(area);
        }

        private void OnItemSelected(DiagramItemViewModelBase selectedItem)
        {
            // Each canvas gets the message; one that does not hold the item leaves its selection
            // as it is.
            if (!Items.Contains(selectedItem))
                return;

            foreach (var entity in Items)
                entity.IsSelected = entity == selectedItem;
        }

        /// <summary>
        /// Removes the entity; an item takes every relationship that touches it along, and each
        /// removed relationship leaves the Relationships of both its ends.
        /// </summary>
        private void OnDeleteEntity(DeleteEntityDTO message)
        {
            var entity = message.EntityToDelete;
            if (!Items.Contains(entity))
                return;

            // For an item, ToArray copies its relationships because the loop below removes them
            // from that same collection; any other entity is taken to be a relationship.
            var relationships = entity is DiagramItemViewModelBase item
                ? item.Relationships.ToArray()
                : new[] { (RelationshipViewModelBase)entity };

            foreach (var relationship in relationships)
            {
                // The null checks skip a missing end; unlinking both ends keeps the other item
                // from still listing a deleted relationship.
                relationship.Source?.Relationships.Remove(r => r == relationship);
                relationship.Target?.Relationships.Remove(r => r == relationship);
            }

            Items.Remove(e => e == entity || relationships.Contains(e));
        }

        /// <summary>
        /// Stops this canvas receiving messages; called when another canvas replaces it.
        /// </summary>
        public void Unregister()
        {
            Messenger.Unregister<DeleteEntityDTO>(this, OnDeleteEntity);
            Messenger.Unregister<DiagramItemViewModelBase>(this, OnItemSelected);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // OldItems and NewItems are null for actions that do not supply them, so an empty
            // array stands in.
            foreach (var item in (args.OldItems ?? new object[0]).OfType<DiagramItemViewModelBase>())
                item.PropertyChanged -= OnItemPropertyChanged;

            foreach (var entity in args.NewItems ?? new object[0])
            {
                // An added item is hooked for geometry changes; an added relationship with both
                // ends set re-routes the connections of its source.
                if (entity is DiagramItemViewModelBase item)
                    item.PropertyChanged += OnItemPropertyChanged;
                else if (entity is RelationshipViewModelBase relationship && relationship.Source != null &&
                         relationship.Target != null)
                    _connectorEngine.UpdateConnections(relationship.Source);
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                // Only position and size changes re-route; other properties, such as Name or
                // IsSelected, do not.
                case nameof(DiagramItemViewModelBase.LeftPosition):
                case nameof(DiagramItemViewModelBase.TopPosition):
                case nameof(DiagramItemViewModelBase.Width):
                case nameof(DiagramItemViewModelBase.Height):
                    _connectorEngine.UpdateConnections((DiagramItemViewModelBase)sender);
                    break;
            }
        }

        /// <summary>
        /// Relationships are not vertices; they act as edges through each item's neighbours.
        /// </summary>
        public IEnumerable<IIndexedVertex> GetVertices()
        {
            return Items.OfType<DiagramItemViewModelBase>();
        }

        #endregion
    }
}
