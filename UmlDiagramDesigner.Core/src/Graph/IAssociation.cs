/*
 * Describes a link between two items of type TItem on a diagram: its end points, the items it
 * joins, whether it is or can be connected, whether it can bend, and any extra points along it.
 */
using System.Collections.Generic;
using System.Windows;

namespace UmlDiagramDesigner.Core.Graph
{
    public interface IAssociation<TItem>
    {
        Point SourcePoint { get; set; }
        Point TargetPoint { get; set; }

        TItem Source { get; set; }
        TItem Target { get; set; }

        bool IsConnected { get; set; }
        bool IsConnectable { get; }
        bool CanBend { get; }
        ICollection<Point> AdditionalPoints { get; set; }
    }
}
