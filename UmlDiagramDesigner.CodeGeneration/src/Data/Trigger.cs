using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// A database trigger on the table of one class.
    /// </summary>
    public class Trigger
    {
        public string Name { get; set; }

        public TriggerEvent Event { get; set; }

        public Class OnTable { get; set; }
    }
}
