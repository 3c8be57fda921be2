/*
 * Lists the target languages for code generation, each with a fixed integer value.
 */
namespace UmlDiagramDesigner.CodeGeneration.Enums
{
    public enum LanguageToGenerate
    {
        Java = 0,
        CSharp = 1,
        Sql = 2,
        SmallTalk = 3
    }
}
