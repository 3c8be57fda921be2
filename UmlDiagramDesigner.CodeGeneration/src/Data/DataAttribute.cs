using System.Collections.Generic;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// A column of a class, with the class it belongs to.
    /// </summary>
    public class DataAttribute
    {
        public string Name { get; set; }

        public DbDataType DataType { get; set; }

        public Class PartOf { get; set; }

        public ICollection<Constraint> Constraints { get; set; } = new List<Constraint>();
    }
}
