/*
 * Runs SQL generation over the order diagram from the shared base, with a table-per-type strategy
 * and MS SQL properties; the test passes as long as no exception is thrown.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;

namespace UmlDiagramDesigner.Test
{
    using MsSqlProperties = CodeGeneration.MsSqlProperties;
    
    [TestClass]
    public class CSharpGeneratorTest : CodeGenerationTestBase
    {
        [TestMethod]
        public void Order_Diagram_Generates_Table_Per_Type_Sql()
        {
            var model = GetOrderDiagram();
            var generator = new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties()));
            generator.GenerateCode(model);
        }
    }
}
