using System.Collections.Generic;
using System.Linq;
using UmlDiagramDesigner.Core.Graph;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// An entity of the diagram. As a vertex its neighbours are its children, or its ancestor when
    /// reverted, so a depth-first walk from a root visits the whole hierarchy.
    /// </summary>
    public class Class : IVertex
    {
        public string Name { get; set; }

        public Class Ancestor { get; set; }

        public ICollection<Class> Children { get; set; } = new List<Class>();

        public PrimaryKey PrimaryKey { get; set; }

        public ICollection<DataAttribute> Attributes { get; set; } = new List<DataAttribute>();

        public ICollection<ForeignKeyConstraint> Associations { get; set; } = new List<ForeignKeyConstraint>();

        public ICollection<ForeignKeyConstraint> Aggregations { get; set; } = new List<ForeignKeyConstraint>();

        public ICollection<ForeignKeyConstraint> Compositions { get; set; } = new List<ForeignKeyConstraint>();

        public ICollection<Trigger> Triggers { get; set; } = new List<Trigger>();

        public IEnumerable<IVertex> GetNeighbours(bool revert = false)
        {
            if (!revert)
                return Children;

            return Ancestor == null ? Enumerable.Empty<IVertex>() : new IVertex[] { Ancestor };
        }

        /// <summary>
        /// Classes are linked by inheritance alone, so only neighbours of type T are kept.
        /// </summary>
        public IEnumerable<IVertex> GetNeighbours<T>(bool revert = false) where T : class
        {
            return GetNeighbours(revert).Where(neighbour => neighbour is T);
        }
    }
}
