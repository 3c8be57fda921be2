/*
 * Each test gets a fresh CanvasViewModel wired to a DialogServiceMock, which records every message
 * the canvas would show. Cleanup unregisters that canvas so it stops answering the delete commands
 * of items from later tests. Items are placed through AddItem, and relationships are made either
 * with Connect or with the two-step StartRelationship and CompleteRelationship drag. The tests
 * then check Items, each end's Relationships, selection flags and connector geometry. The last
 * tests exercise the PointDistributor and the Messenger on their own.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.CodeGeneration;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Test.Mocks;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test
{
    /// <summary>
    /// The canvas jobs as CanvasViewModel joins them: placing, connecting, selecting, deleting and
    /// routing connectors.
    /// </summary>
    [TestClass]
    public class DiagramEditingTest
    {
        /// <summary>
        /// Messages holds what the canvas asked to show, newest last, which is how refused
        /// relationships are checked.
        /// </summary>
        private DialogServiceMock _dialog;
        private CanvasViewModel _canvas;

        [TestInitialize]
        public void Initialize()
        {
            _dialog = new DialogServiceMock();
            _canvas = new CanvasViewModel { DialogService = _dialog };
        }

        [TestCleanup]
        public void Cleanup()
        {
            _canvas.Unregister();
        }

        /// <summary>
        /// AddItem takes a point whose X is the item's horizontal centre and whose Y is its top, so
        /// adding half the default width of 100 puts the left edge at left. For example,
        /// AddEntity("Customer", 300, 0) spans 300 to 400 across and 0 to 100 down.
        /// </summary>
        private EntityDiagramItemViewModel AddEntity(string name, double left, double top)
        {
            var toolboxItem = new ToolboxItemViewModel
            {
                DiagramItemType = typeof(EntityDiagramItemViewModel), DefaultWidth = 100, DefaultHeight = 100
            };
            var entity = (EntityDiagramItemViewModel)_canvas.AddItem(toolboxItem, new Point(left + 50, top));
            entity.Name = name;
            return entity;
        }

        [TestMethod]
        public void Place_An_Item_From_The_Toolbox()
        {
            var toolboxItem = new ToolboxItemViewModel { DiagramItemType = typeof(ViewDiagramItemViewModel), DefaultWidth = 120, DefaultHeight = 80 };

            var item = _canvas.AddItem(toolboxItem, new Point(200, 50));

            Assert.IsInstanceOfType(item, typeof(ViewDiagramItemViewModel));
            CollectionAssert.Contains(_canvas.Items, item);
            // From the drop point (200, 50) and width 120, the left edge is 200 - 60 = 140, while
            // the top stays at 50.
            Assert.AreEqual(new System.Drawing.Rectangle(140, 50, 120, 80), item.Rectangle);
        }

        [TestMethod]
        public void Connect_Two_Items()
        {
            var order = AddEntity("Order", 0, 0);
            var customer = AddEntity("Customer", 300, 0);

            // Connect registers the relationship on both items and on the canvas in one call.
            var relationship = _canvas.Connect(typeof(AssociationViewModel), order, customer);

            Assert.AreSame(order, relationship.Source);
            Assert.AreSame(customer, relationship.Target);
            CollectionAssert.Contains(order.Relationships, relationship);
            CollectionAssert.Contains(customer.Relationships, relationship);
            CollectionAssert.Contains(_canvas.Items, relationship);
        }

        [TestMethod]
        public void Drag_A_Relationship_From_An_Item_To_Another()
        {
            var child = AddEntity("Child", 0, 0);
            var parent = AddEntity("Parent", 300, 0);

            // The point (50, 50) lies inside the child's 0..100 square, which makes the child the
            // source. The pending relationship is drawn on the canvas but is not yet attached to
            // the child.
            var pending = _canvas.StartRelationship(typeof(InheritanceViewModel), new Point(50, 50));

            Assert.AreSame(child, pending.Source);
            CollectionAssert.Contains(_canvas.Items, pending);
            Assert.AreEqual(0, child.Relationships.Count);

            // Completing on (350, 50), inside the parent, replaces the pending relationship with a
            // real one of the requested type, attached to both ends.
            var relationship = _canvas.CompleteRelationship(pending, new Point(350, 50));

            Assert.IsInstanceOfType(relationship, typeof(InheritanceViewModel));
            Assert.AreSame(parent, relationship.Target);
            CollectionAssert.DoesNotContain(_canvas.Items, pending);
            CollectionAssert.Contains(_canvas.Items, relationship);
            CollectionAssert.Contains(child.Relationships, relationship);
            CollectionAssert.Contains(parent.Relationships, relationship);
        }

        [TestMethod]
        public void Refused_Relationships_Show_The_Factory_Message_And_Add_Nothing()
        {
            var order = AddEntity("Order", 0, 0);
            // Placed at 300 with the same size as an entity, so (350, 50) falls inside it.
            var plain = new PlainItem { LeftPosition = 300, Width = 100, Height = 100 };
            _canvas.Items.Add(plain);

            // (200, 500) is outside every item, so no drag starts and a message is shown.
            Assert.IsNull(_canvas.StartRelationship(typeof(AssociationViewModel), new Point(200, 500)));
            Assert.AreEqual("Relationship has to be dropped on an item.", _dialog.Messages.Last());

            var pending = _canvas.StartRelationship(typeof(AssociationViewModel), new Point(50, 50));
            // The drag starts on Order but ends on the plain item, which is refused with its own
            // message.
            Assert.IsNull(_canvas.CompleteRelationship(pending, new Point(350, 50)));
            Assert.AreEqual("The target is not associatable with other items.", _dialog.Messages.Last());

            // A drop beside every item ends the drag without a relationship.
            pending = _canvas.StartRelationship(typeof(AssociationViewModel), new Point(50, 50));
            Assert.IsNull(_canvas.CompleteRelationship(pending, new Point(200, 500)));

            // None of the three attempts left a relationship on Order or on the canvas, pending
            // ones included.
            Assert.AreEqual(0, order.Relationships.Count);
            Assert.IsFalse(_canvas.Items.OfType<RelationshipViewModelBase>().Any());
        }

        [TestMethod]
        public void Relationship_Dialog_Values_Apply_And_The_Key_Joins_The_Source_Once()
        {
            var order = AddEntity("Order", 0, 0);
            var customer = AddEntity("Customer", 300, 0);
            var association = (AssociationViewModel)_canvas.Connect(typeof(AssociationViewModel), order, customer);
            var key = new AttributeViewModel { Name = "CustomerId", DataType = DbDataType.Integer, IsForeignKey = true };

            // Applying the same values and key twice checks that the key is added to the source's
            // attributes only once.
            association.Apply(MultiplicityType.ZeroToMany, MultiplicityType.One, "places", key);
            association.Apply(MultiplicityType.ZeroToMany, MultiplicityType.One, "places", key);

            Assert.AreEqual(MultiplicityType.ZeroToMany, association.SourceMultiplicity);
            Assert.AreEqual(MultiplicityType.One, association.TargetMultiplicity);
            Assert.AreEqual("places", association.MiddleText);
            Assert.AreSame(key, association.SourceForeignKey);
            Assert.AreEqual(1, order.Attributes.Count(attribute => attribute == key));
        }

        [TestMethod]
        public void Each_Foreign_Key_Relationship_Of_An_Entity_Ends_With_Its_Own_Key()
        {
            var order = AddEntity("Order", 0, 0);
            var customer = AddEntity("Customer", 300, 0);
            var product = AddEntity("Product", 0, 300);
            foreach (var entity in new[] { order, customer, product })
                entity.Attributes.Add(new AttributeViewModel { Name = "Id", DataType = DbDataType.Integer, IsPrimaryKey = true });
            var toCustomer = (AssociationViewModel)_canvas.Connect(typeof(AssociationViewModel), order, customer);
            toCustomer.Apply(MultiplicityType.ZeroToMany, MultiplicityType.One, null,
                new AttributeViewModel { Name = "CustomerId", DataType = DbDataType.Integer, IsForeignKey = true });
            var toProduct = (AssociationViewModel)_canvas.Connect(typeof(AssociationViewModel), order, product);

            // The second relationship holds no key yet, so its dialog proposes one named from its own target.
            Assert.IsNull(toProduct.SourceForeignKey);
            toProduct.Apply(MultiplicityType.ZeroToMany, MultiplicityType.One, null,
                new AttributeViewModel { Name = "ProductId", DataType = DbDataType.Integer, IsForeignKey = true });

            // Applying the second relationship's key left the first relationship's key untouched,
            // and both keys reach the SQL through the converter.
            Assert.AreEqual("CustomerId", toCustomer.SourceForeignKey.Name);
            var sql = new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties()))
                .GenerateCode(new Models.DiagramToDataModelConverter().Convert(_canvas));
            StringAssert.Contains(sql, "ADD FOREIGN KEY (CustomerId)");
            StringAssert.Contains(sql, "ADD FOREIGN KEY (ProductId)");
        }

        [TestMethod]
        public void A_View_Lists_The_Attributes_Of_The_Entities_It_Depends_On()
        {
            var order = AddEntity("Order", 0, 0);
            order.Attributes = new ObservableCollection<AttributeViewModel> { new AttributeViewModel { Name = "OrderId" } };
            var customer = AddEntity("Customer", 300, 0);
            customer.Attributes = new ObservableCollection<AttributeViewModel> { new AttributeViewModel { Name = "Name" } };
            var view = (ViewDiagramItemViewModel)_canvas.AddItem(
                new ToolboxItemViewModel { DiagramItemType = typeof(ViewDiagramItemViewModel), DefaultWidth = 100, DefaultHeight = 100 },
                new Point(200, 300));

            // The first dependency lists Order's single attribute in the view. Single also proves
            // that no other entry exists before Customer is connected.
            _canvas.Connect(typeof(DependencyViewModel), view, order);
            view.Attributes.Single().IsSelected = true;
            _canvas.Connect(typeof(DependencyViewModel), view, customer);

            // Connecting Customer adds its attribute as a new entry and keeps the selection
            // already made on Order's entry.
            Assert.AreEqual(2, view.Attributes.Count);
            Assert.IsTrue(view.Attributes.Single(entry => entry.Source == order).IsSelected);
            Assert.IsFalse(view.Attributes.Single(entry => entry.Source == customer).IsSelected);
        }

        [TestMethod]
        public void A_View_Follows_The_Attributes_Added_To_And_Removed_From_Its_Entities()
        {
            var order = AddEntity("Order", 0, 0);
            var id = new AttributeViewModel { Name = "OrderId" };
            var note = new AttributeViewModel { Name = "Note" };
            order.Attributes = new ObservableCollection<AttributeViewModel> { id, note };
            var view = (ViewDiagramItemViewModel)_canvas.AddItem(
                new ToolboxItemViewModel { DiagramItemType = typeof(ViewDiagramItemViewModel), DefaultWidth = 100, DefaultHeight = 100 },
                new Point(200, 300));
            _canvas.Connect(typeof(DependencyViewModel), view, order);
            view.Attributes[0].IsSelected = true;

            var date = new AttributeViewModel { Name = "Date" };
            order.Attributes.Add(date);
            order.Attributes.Remove(note);

            // The added Date entry comes after OrderId and the removed Note entry is gone. OrderId
            // keeps its selection, and the new entry starts unselected.
            CollectionAssert.AreEqual(new[] { id, date }, view.Attributes.Select(entry => entry.Attribute).ToArray());
            Assert.IsTrue(view.Attributes[0].IsSelected);
            Assert.IsFalse(view.Attributes[1].IsSelected);
        }

        [TestMethod]
        public void Select_One_Item_Or_The_Items_In_A_Box()
        {
            var first = AddEntity("First", 0, 0);
            var second = AddEntity("Second", 300, 0);
            var third = AddEntity("Third", 600, 0);

            // Selecting one item through its command leaves the others unselected.
            second.ItemSelectedCommand.Execute(null);
            Assert.IsTrue(second.IsSelected);
            Assert.IsFalse(first.IsSelected || third.IsSelected);

            // The box spans x -10..350 and y -10..50. First (0..100) lies inside, Second
            // (300..400) only overlaps it and is still selected, and Third (600..700) is outside.
            _canvas.SelectItemsInSelectionBoxCommand.Execute(new Rect(new Point(-10, -10), new Point(350, 50)));
            Assert.IsTrue(first.IsSelected && second.IsSelected);
            Assert.IsFalse(third.IsSelected);
        }

        [TestMethod]
        public void Delete_An_Item_With_Its_Relationships()
        {
            var order = AddEntity("Order", 0, 0);
            var customer = AddEntity("Customer", 300, 0);
            var product = AddEntity("Product", 0, 300);
            var toCustomer = _canvas.Connect(typeof(AssociationViewModel), order, customer);
            var toProduct = _canvas.Connect(typeof(AggregationViewModel), product, order);
            var kept = _canvas.Connect(typeof(DependencyViewModel), customer, product);

            // Deleting Order removes it and both relationships touching it, from the canvas and
            // from the far ends. The dependency between the other two stays.
            order.DeleteCommand.Execute(null);

            CollectionAssert.AreEquivalent(new DiagramEntityViewModelBase[] { customer, product, kept }, _canvas.Items);
            CollectionAssert.DoesNotContain(customer.Relationships, toCustomer);
            CollectionAssert.DoesNotContain(product.Relationships, toProduct);

            // A replaced canvas no longer takes deletes.
            _canvas.Unregister();
            // After Unregister the delete command reaches no canvas, so Customer stays in Items.
            customer.DeleteCommand.Execute(null);
            CollectionAssert.Contains(_canvas.Items, customer);
        }

        [TestMethod]
        public void Connectors_Follow_Moved_Items()
        {
            var order = AddEntity("Order", 0, 0);
            var customer = AddEntity("Customer", 300, 0);
            var relationship = _canvas.Connect(typeof(AssociationViewModel), order, customer);

            // The connector leaves Order at its right edge, x = 100, and enters Customer at its
            // left edge, x = 300, the facing sides of the two items.
            Assert.AreEqual(100, relationship.SourcePoint.X);
            Assert.AreEqual(300, relationship.TargetPoint.X);

            // Moving Customer to 500 moves the target point with it. Both items share top and
            // height, so the line stays horizontal.
            customer.LeftPosition = 500;

            Assert.AreEqual(500, relationship.TargetPoint.X);
            Assert.AreEqual(relationship.SourcePoint.Y, relationship.TargetPoint.Y);
        }

        [TestMethod]
        public void Inheritance_Paths_Are_Straight_Or_Right_Angled_And_Join_Into_One_Parent()
        {
            var parent = AddEntity("Parent", 300, 0);
            var beside = AddEntity("Beside", 0, 0);
            var diagonal = AddEntity("Diagonal", 0, 300);

            // Beside shares Parent's row, so its inheritance line runs straight with no bend
            // points.
            var straight = _canvas.Connect(typeof(InheritanceViewModel), beside, parent);
            Assert.AreEqual(0, straight.AdditionalPoints.Count);
            Assert.AreEqual(straight.SourcePoint.Y, straight.TargetPoint.Y);

            var joined = _canvas.Connect(typeof(InheritanceViewModel), diagonal, parent);
            // Of Parent's relationships, only the straight one from Beside is not itself joined to
            // another.
            var first = parent.Relationships.First(r => !r.IsConnected);
            Assert.IsTrue(joined.IsConnected);
            // The joined path must end on the straight line's bend points or on the midpoint
            // between its ends. This means Diagonal's line merges into Beside's instead of
            // reaching Parent separately.
            var joinPoints = first.AdditionalPoints.Concat(new[] { new Point((first.SourcePoint.X + first.TargetPoint.X) / 2, (first.SourcePoint.Y + first.TargetPoint.Y) / 2) });
            CollectionAssert.Contains(joinPoints.ToArray(), joined.TargetPoint);

            // Alone, the diagonal child gets a right-angled path: every segment is horizontal or vertical.
            straight.DeleteCommand.Execute(null);
            // Once Beside's line is deleted, moving Diagonal by 10 leaves it as Parent's only
            // inheritance, and its path is no longer joined.
            diagonal.TopPosition = 310;
            Assert.IsFalse(joined.IsConnected);
            var path = new[] { joined.SourcePoint }.Concat(joined.AdditionalPoints).Concat(new[] { joined.TargetPoint }).ToArray();
            // Two bend points give three segments, and each is checked to keep either X or Y
            // constant.
            Assert.AreEqual(2, joined.AdditionalPoints.Count);
            for (var i = 1; i < path.Length; i++)
                Assert.IsTrue(path[i].X == path[i - 1].X || path[i].Y == path[i - 1].Y);
        }

        [TestMethod]
        public void Point_Distributor_Hands_Each_Point_Once_Until_Reset()
        {
            var item = AddEntity("Item", 0, 0);
            // Reset is called after reading the available Below points so the distributor starts
            // from the full set.
            var expected = item.GetAvailablePoints(RelativePosition.Below);
            item.PointDistributor.Reset();

            var handedOut = expected.Select(point => item.PointDistributor.GetPoint(RelativePosition.Below)).ToArray();

            CollectionAssert.AreEquivalent(expected, handedOut);
            // Each point is handed out once, and asking again before Reset throws. After Reset the
            // distributor starts again from the first point, and Away is rejected as out of range.
            Assert.ThrowsException<InvalidOperationException>(() => item.PointDistributor.GetPoint(RelativePosition.Below));
            item.PointDistributor.Reset();
            Assert.AreEqual(expected[0], item.PointDistributor.GetPoint(RelativePosition.Below));
            Assert.ThrowsException<ArgumentOutOfRangeException>(() => item.PointDistributor.GetPoint(RelativePosition.Away));
        }

        [TestMethod]
        public void Messenger_Delivers_To_Registered_Receivers_Until_Unregistered()
        {
            var receiver = new object();
            var received = 0;
            // The handler is keyed by the message type and the receiver. The Version 3 message
            // sent after Unregister is not counted, so the total stays 2.
            Messenger.Register<Version>(receiver, message => received += message.Major);

            Messenger.Send(new Version(2, 0));
            Messenger.Unregister<Version>(receiver, null);
            Messenger.Send(new Version(3, 0));

            Assert.AreEqual(2, received);
        }

        /// <summary>
        /// A minimal concrete item with an empty style name, used only as a drop target.
        /// </summary>
        private class PlainItem : DiagramItemViewModelBase
        {
            public override string GetResourceStyleName()
            {
                return string.Empty;
            }
        }
    }
}
