using Microsoft.VisualStudio.TestTools.UnitTesting;
using UmlDiagramDesigner.CodeGeneration.ConcreteGenerators;

namespace UmlDiagramDesigner.Test
{
    using MsSqlProperties = CodeGeneration.MsSqlProperties;
    
    [TestClass]
    public class CSharpGeneratorTest : CodeGenerationTestBase
    {
        [TestMethod]
        public void Test()
        {
            var model = GetOrderDiagram();
            // Table-per-type mapping with MS SQL settings.
            var generator = new SqlGenerator(new TablePerTypeGenerator(new MsSqlProperties()));
            // The test passes as long as loading, conversion and generation throw no exception.
            var generatedCode = generator.GenerateCode(model);
        }
    }
}
