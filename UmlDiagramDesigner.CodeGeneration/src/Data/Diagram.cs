using System.Collections.Generic;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// A whole diagram as the generators read it: its classes and its views.
    /// </summary>
    public class Diagram
    {
        public string Name { get; set; }

        public ICollection<Class> Classes { get; set; } = new List<Class>();

        public ICollection<View> Views { get; set; } = new List<View>();
    }
}
