/*
 * Keys for syntax tokens; each language's Features table defines only some of them, so lookups can
 * fail.
 */
namespace UmlDiagramDesigner.CodeGeneration.Enums
{
    public enum LanguageFeature
    {
        Comment,
        NamespaceImport,
        EndLineCharacter,
        Namespace,
        BlockStart,
        BlockEnd,
        Inheritance,
        EscapeCharacter
    }
}
