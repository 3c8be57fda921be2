/*
 * Main builds the diagram once and passes the same instance to six generators in turn, so every
 * language and mapping is written from identical input. Each generator is asked only for its
 * language name, file extension and GenerateCode output. The three SQL entries differ only in the
 * table mapping they wrap, and they share one MsSqlProperties.
 */
using System;
using UmlDiagramDesigner.CodeGeneration;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.Example
{
    /// <summary>
    /// Builds a diagram of a customer, its orders and an express order, and prints the C#, Java,
    /// Smalltalk and SQL (table per type, per hierarchy and per class) written for it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var diagram = CreateDiagram();
            var sqlProperties = new MsSqlProperties();
            var generators = new GeneratorBase[]
            {
                new CSharpGenerator(new CSharpProperties()),
                new JavaGenerator(new JavaProperties()),
                new SmallTalkGenerator(new SmallTalkProperties()),
                new SqlGenerator(new TablePerTypeGenerator(sqlProperties)),
                new SqlGenerator(new TablePerHierarchyGenerator(sqlProperties)),
                new SqlGenerator(new TablePerClassGenerator(sqlProperties))
            };

            foreach (var generator in generators)
            {
                // The as-cast yields null for the three language generators, so their header has
                // an empty gap where the SQL headers show the mapping's type name, such as
                // TablePerTypeGenerator.
                var mapping = (generator as SqlGenerator)?.TableGenerator.GetType().Name;
                Console.WriteLine($"===== {generator.LanguageName} {mapping} ({generator.FileExtension})");
                Console.WriteLine(generator.GenerateCode(diagram));
            }
        }

        private static Diagram CreateDiagram()
        {
            var customer = new Class { Name = "Customer" };
            customer.PrimaryKey = new PrimaryKey { Name = "CustomerId", DataType = DbDataType.Integer, PartOf = customer };
            customer.Attributes.Add(new DataAttribute { Name = "Name", DataType = DbDataType.Varchar, PartOf = customer });

            var order = new Class { Name = "Order" };
            order.PrimaryKey = new PrimaryKey { Name = "OrderId", DataType = DbDataType.Integer, PartOf = order };
            order.Attributes.Add(new DataAttribute { Name = "OrderDate", DataType = DbDataType.DateTime, PartOf = order });
            // Order owns a key column named Customer that points at Customer's primary key.
            // ZeroToMany at the source and One at the target read as many orders per customer.
            order.Associations.Add(new ForeignKeyConstraint
            {
                Name = "Customer", DataType = DbDataType.Integer, PartOf = order, References = customer.PrimaryKey,
                SourceMultiplicity = MultiplicityType.ZeroToMany, TargetMultiplicity = MultiplicityType.One
            });

            // The link is set both ways because Class.GetNeighbours follows Children forward and
            // Ancestor when reverted. Setting only one side leaves a walk from Order or from
            // ExpressOrder blind to the other.
            var expressOrder = new Class { Name = "ExpressOrder", Ancestor = order };
            expressOrder.PrimaryKey = new PrimaryKey { Name = "ExpressOrderId", DataType = DbDataType.Integer, PartOf = expressOrder };
            expressOrder.Attributes.Add(new DataAttribute { Name = "DeliveryTime", DataType = DbDataType.Time, PartOf = expressOrder });
            order.Children.Add(expressOrder);

            // The view's attributes carry only a name and the class they come from, and DataType
            // stays at the enum's default value.
            var summary = new View { Name = "OrderSummary" };
            summary.Attributes.Add(new DataAttribute { Name = "OrderDate", PartOf = order });
            summary.Attributes.Add(new DataAttribute { Name = "Name", PartOf = customer });

            return new Diagram { Name = "Shop", Classes = new[] { customer, order, expressOrder }, Views = new[] { summary } };
        }
    }
}
