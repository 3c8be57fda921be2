using System.Windows.Media;

namespace UmlDiagramDesigner.Models.Shapes
{
    /// <summary>
    /// A line ending in a filled diamond.
    /// </summary>
    public class CompositionShape : AggregationShape
    {
        public CompositionShape()
        {
            Fill = Brushes.Black;
        }
    }
}
