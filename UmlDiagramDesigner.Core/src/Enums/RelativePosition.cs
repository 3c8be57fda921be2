/*
 * Names where one item sits relative to another: on one of four sides, or Away.
 */
namespace UmlDiagramDesigner.Core.Enums
{
    public enum RelativePosition
    {
        OnTheLeft,
        OnTheRight,
        Above,
        Below,
        Away
    }
}
