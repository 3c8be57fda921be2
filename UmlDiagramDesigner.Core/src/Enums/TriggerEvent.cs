/*
 * Lists trigger events: after insert, update or delete, each also in an after-each form.
 */
namespace UmlDiagramDesigner.Core.Enums
{
    public enum TriggerEvent
    {
        InsertAfter,
        UpdateAfter,
        DeleteAfter,
        InsertAfterEach,
        UpdateAfterEach,
        DeleteAfterEach
    }
}
