using System.Collections.Generic;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// A database view selecting attributes of one or more classes.
    /// </summary>
    public class View
    {
        public string Name { get; set; }

        public ICollection<DataAttribute> Attributes { get; set; } = new List<DataAttribute>();
    }
}
