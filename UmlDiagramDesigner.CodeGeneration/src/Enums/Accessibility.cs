/*
 * Access levels that object-oriented generators translate through each language's Accessibilities
 * table.
 */
namespace UmlDiagramDesigner.CodeGeneration.Enums
{
    public enum Accessibility
    {
        Public,
        Private,
        Protected
    }
}
