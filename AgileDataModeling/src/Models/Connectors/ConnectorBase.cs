/*
 * Declares an empty internal class, visible only within its own assembly.
 */
namespace AgileDataModeling.Models.Connectors
{
    internal class ConnectorBase
    {
    }
}
