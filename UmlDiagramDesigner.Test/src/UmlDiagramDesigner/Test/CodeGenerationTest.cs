/*
 * Each test feeds a diagram to one generator and checks fragments of the returned text rather than
 * the whole output. Most tests use the Order diagram from GetOrderDiagram. The keyword and
 * navigation tests build a CanvasViewModel and pass it through DiagramToDataModelConverter, and
 * the ordering test builds Class objects directly and calls GenerateTables on two SQL mappings.
 * Multi-line expectations are assembled with Environment.NewLine so they hold whatever the line
 * break is.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.CodeGeneration;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.Models;
using UmlDiagramDesigner.ViewModels;
using UmlDiagramDesigner.ViewModels.DependentElements;
using UmlDiagramDesigner.ViewModels.DiagramItems;
using UmlDiagramDesigner.ViewModels.DiagramRelationships;

namespace UmlDiagramDesigner.Test
{
    /// <summary>
    /// Each language and SQL mapping generated from the Order diagram, as the program joins them:
    /// canvas, DiagramToDataModelConverter, generator.
    /// </summary>
    [TestClass]
    public class CodeGenerationTest : CodeGenerationTestBase
    {
        /// <summary>
        /// Cached once, and every multi-line expectation below is built from it rather than from a
        /// literal line break.
        /// </summary>
        private static readonly string NewLine = Environment.NewLine;

        [TestMethod]
        public void CSharp_Classes()
        {
            var code = new CSharpGenerator(new CSharpProperties()).GenerateCode(GetOrderDiagram());

            // The expected namespace is UnknownProject, the same name Java lowercases into its
            // package below.
            StringAssert.Contains(code, "namespace UnknownProject");
            StringAssert.Contains(code, "public class ExpressOrder : Order");
            StringAssert.Contains(code, "public int OrderId { get; set; }");
            StringAssert.Contains(code, "public DateTime OrderDate { get; set; }");
            // The foreign key column CustomerId becomes a property typed by the referenced class,
            // not by its int column type.
            StringAssert.Contains(code, "public Customer CustomerId { get; set; }");
            StringAssert.Contains(code, "public OrderLine(");
            // The composition's parameter is assigned to its property.
            StringAssert.Contains(code, "this.OrderId = orderid;");
        }

        [TestMethod]
        public void Java_Classes()
        {
            var code = new JavaGenerator(new JavaProperties()).GenerateCode(GetOrderDiagram());

            StringAssert.Contains(code, "package unknownproject;");
            StringAssert.Contains(code, "class ExpressOrder extends Order");
            // A DateTime attribute maps to Calendar in Java, and attributes surface through
            // getters rather than through C# auto-properties.
            StringAssert.Contains(code, "public Calendar getOrderDate()");
            StringAssert.Contains(code, "public Customer getCustomerId()");
        }

        [TestMethod]
        public void SmallTalk_Class_Definitions()
        {
            var code = new SmallTalkGenerator(new SmallTalkProperties()).GenerateCode(GetOrderDiagram());

            StringAssert.Contains(code, "Object subclass: #Order");
            StringAssert.Contains(code, "Order subclass: #ExpressOrder");
            // The instance variables keep a fixed order: own key, data attribute, then the foreign
            // keys. Each name has a leading space inside the quotes.
            StringAssert.Contains(code, "instanceVariableNames: ' OrderId OrderDate CustomerId ProductId '");
        }

        [TestMethod]
        public void Sql_Table_Per_Type()
        {
            var code = new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties())).GenerateCode(GetOrderDiagram());

            // Order is a reserved word, so the table name is quoted. The first column is the key,
            // marked PRIMARY KEY inline.
            StringAssert.Contains(code, $"CREATE TABLE \"Order\"{NewLine}({NewLine}\tOrderId int PRIMARY KEY,");
            // The last column keeps its last letter whatever the newline is.
            StringAssert.Contains(code, $"\tExpressOrderId int{NewLine});");
            StringAssert.Contains(code, $"CREATE TABLE OrderProducts{NewLine}(");
            // Foreign keys are not declared inline. They are added afterwards with ALTER TABLE,
            // naming the referenced table and its key column.
            StringAssert.Contains(code, $"ALTER TABLE \"Order\"{NewLine}ADD FOREIGN KEY (CustomerId){NewLine}REFERENCES Customer(CustomerId)");
            // In the table-per-type mapping, the parent table carries a column for its child's
            // key, here ExpressOrderId, with its own foreign key into the child table.
            StringAssert.Contains(code, $"ADD FOREIGN KEY (ExpressOrderId){NewLine}REFERENCES ExpressOrder(ExpressOrderId)");
            StringAssert.Contains(code, $"CREATE TRIGGER OrderInserted ON \"Order\"{NewLine}AFTER INSERT");
            // View columns are qualified by their table and joined by commas without spaces. The
            // FROM list names every table the columns come from.
            StringAssert.Contains(code, $"CREATE VIEW OrderSummary AS{NewLine}SELECT \"Order\".OrderId,\"Order\".OrderDate,Customer.CustomerId");
            StringAssert.Contains(code, "FROM \"Order\",Customer;");
        }

        [TestMethod]
        public void Sql_Table_Per_Hierarchy()
        {
            var code = new SqlGenerator(new TablePerHierarchyGenerator(new MsSqlProperties())).GenerateCode(GetOrderDiagram());

            // The root's key is the table's key.
            StringAssert.Contains(code, $"CREATE TABLE \"Order\"{NewLine}({NewLine}\tOrderId int PRIMARY KEY,");
            // ExpressOrder's DeliveryTime is a column of the single Order table, so the last
            // assertion checks that no ExpressOrder table is written at all.
            StringAssert.Contains(code, "\tDeliveryTime time,");
            StringAssert.Contains(code, $"\tProductId int{NewLine});");
            Assert.IsFalse(code.Contains("CREATE TABLE ExpressOrder"));
        }

        [TestMethod]
        public void Sql_Table_Per_Class()
        {
            var code = new SqlGenerator(new TablePerClassGenerator(new MsSqlProperties())).GenerateCode(GetOrderDiagram());

            // In the table-per-class mapping, ExpressOrder's table lists its own key as primary
            // key, then the inherited OrderDate, its own DeliveryTime and the inherited
            // CustomerId. Order's OrderId does not appear.
            StringAssert.Contains(code, $"CREATE TABLE ExpressOrder{NewLine}({NewLine}\tExpressOrderId int PRIMARY KEY,{NewLine}\tOrderDate datetime2,{NewLine}\tDeliveryTime time,{NewLine}\tCustomerId int{NewLine});");
            // The inherited foreign key is added again on the child's table, while the trigger
            // defined on Order stays on Order.
            StringAssert.Contains(code, $"ALTER TABLE ExpressOrder{NewLine}ADD FOREIGN KEY (CustomerId)");
            StringAssert.Contains(code, $"CREATE TRIGGER OrderInserted ON \"Order\"");
            // Two to-many ends give a junction table.
            StringAssert.Contains(code, $"CREATE TABLE OrderProducts{NewLine}({NewLine}\tOrderId int REFERENCES \"Order\" (OrderId),");
        }

        [TestMethod]
        public void Keywords_Are_Escaped_In_Any_Case()
        {
            var canvas = new CanvasViewModel();
            var entity = AddEntity(canvas, "order", new AttributeViewModel { Name = "Id", DataType = DbDataType.Integer, IsPrimaryKey = true });
            canvas.Items.Add(new ViewDiagramItemViewModel { Name = "Select" });
            // The dependency is built outside the canvas helpers, so it is added to the
            // Relationships of both ends by hand.
            var dependency = new DependencyViewModel { Source = (DiagramItemViewModelBase)canvas.Items[1], Target = entity };
            dependency.Source.Relationships.Add(dependency);
            entity.Relationships.Add(dependency);
            ((ViewDiagramItemViewModel)dependency.Source).Attributes[0].IsSelected = true;

            // Going through DiagramToDataModelConverter tests the escaping on names typed on the
            // canvas rather than on hand-built Class objects.
            var code = new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties()))
                .GenerateCode(new DiagramToDataModelConverter().Convert(canvas));

            // Lower-case order and mixed-case Select are both quoted, so keyword matching ignores
            // case. The FROM clause uses the quoted name too.
            StringAssert.Contains(code, "CREATE TABLE \"order\"");
            StringAssert.Contains(code, "CREATE VIEW \"Select\" AS");
            StringAssert.Contains(code, "FROM \"order\";");
        }

        [TestMethod]
        public void Navigation_Properties_Are_Single_Or_Collections_By_Target_Multiplicity()
        {
            var canvas = new CanvasViewModel();
            var customer = AddEntity(canvas, "Customer", new AttributeViewModel { Name = "Id", DataType = DbDataType.Integer, IsPrimaryKey = true });
            var order = AddEntity(canvas, "Order", new AttributeViewModel { Name = "Customer", DataType = DbDataType.Integer, IsForeignKey = true });
            var association = new AssociationViewModel { Source = order, Target = customer, TargetMultiplicity = MultiplicityType.ZeroToOne };
            order.Relationships.Add(association);
            customer.Relationships.Add(association);
            var converter = new DiagramToDataModelConverter();
            var csharp = new CSharpGenerator(new CSharpProperties());
            var java = new JavaGenerator(new JavaProperties());

            // ZeroToOne at the target gives one reference named after the target. C# keeps the
            // class's casing, while Java lowercases the field.
            StringAssert.Contains(csharp.GenerateCode(converter.Convert(canvas)), "public Customer Customer { get; set; }");
            StringAssert.Contains(java.GenerateCode(converter.Convert(canvas)), "public Customer customer;");

            // The same canvas is converted again after the change, so each GenerateCode call sees
            // the current multiplicity. A to-many target gives a collection with a pluralised
            // name.
            association.TargetMultiplicity = MultiplicityType.OneToMany;
            StringAssert.Contains(csharp.GenerateCode(converter.Convert(canvas)), "public ICollection<Customer> Customers { get; set; }");
            StringAssert.Contains(java.GenerateCode(converter.Convert(canvas)), "public ArrayList<Customer> customers;");
        }

        [TestMethod]
        public void Ancestors_Come_Before_Descendants()
        {
            var root = new Class { Name = "Root" };
            var child = new Class { Name = "Child", Ancestor = root };
            var grandChild = new Class { Name = "GrandChild", Ancestor = child };
            foreach (var @class in new[] { root, child, grandChild })
                @class.PrimaryKey = new PrimaryKey { Name = @class.Name + "Key", PartOf = @class };
            root.Children.Add(child);
            child.Children.Add(grandChild);
            // The classes are listed leaf first, so the ancestor-first order in the output must
            // come from the generators rather than from the input.
            var classes = new[] { grandChild, child, root };
            var properties = new MsSqlProperties();
            // GenerateTables is called directly on the class list. No key has a DataType, and the
            // assertions below expect such keys as nvarchar(max) columns.
            var perType = new TablePerTypeGenerator(properties).GenerateTables(classes);

            // The parent's column for a child and its FOREIGN KEY name one column.
            StringAssert.Contains(perType, $"\tChildId nvarchar(max){NewLine});");
            StringAssert.Contains(perType, "ADD FOREIGN KEY (ChildId)");
            foreach (var code in new[] { perType, new TablePerClassGenerator(properties).GenerateTables(classes) })
            {
                var rootAt = code.IndexOf("CREATE TABLE Root", StringComparison.Ordinal);
                var childAt = code.IndexOf("CREATE TABLE Child", StringComparison.Ordinal);
                // The rootAt >= 0 check matters because IndexOf returns -1 for a missing table,
                // which would otherwise pass as coming first. A missing Child or GrandChild fails
                // the chained comparison.
                Assert.IsTrue(rootAt >= 0 && rootAt < childAt && childAt < code.IndexOf("CREATE TABLE GrandChild", StringComparison.Ordinal));
            }

            // The SmallTalk generator gets a Diagram holding only the classes, and Views stays the
            // empty default list.
            var smallTalk = new SmallTalkGenerator(new SmallTalkProperties()).GenerateCode(new Diagram { Classes = classes });
            var childDefinedAt = smallTalk.IndexOf("Root subclass: #Child", StringComparison.Ordinal);
            Assert.IsTrue(childDefinedAt >= 0 && childDefinedAt < smallTalk.IndexOf("Child subclass: #GrandChild", StringComparison.Ordinal));
        }

        /// <summary>
        /// Adds the entity straight to Items instead of through CanvasViewModel.AddItem, so it gets
        /// no toolbox size or position.
        /// </summary>
        private static EntityDiagramItemViewModel AddEntity(CanvasViewModel canvas, string name, params AttributeViewModel[] attributes)
        {
            var entity = new EntityDiagramItemViewModel { Name = name, Attributes = new ObservableCollection<AttributeViewModel>(attributes) };
            canvas.Items.Add(entity);
            return entity;
        }
    }
}
