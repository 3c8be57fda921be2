namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public partial class TablePerClassGenerator : TableGeneratorBase
    {
    }
}
