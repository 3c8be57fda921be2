/*
 * Lists multiplicities for an association end, from exactly one to one or more.
 */
namespace UmlDiagramDesigner.Core.Enums
{
    public enum MultiplicityType
    {
        One,
        ZeroToOne,
        ZeroToMany,
        OneToMany
    }
}
