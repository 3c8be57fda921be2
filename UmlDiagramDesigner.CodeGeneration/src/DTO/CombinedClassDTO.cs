/*
 * Gathers one inheritance tree's key, attributes and foreign keys for a single table; the sets are
 * created up front so callers can add to them at once, while CombinedOf stays null until it is
 * set.
 */
using UmlDiagramDesigner.Data;
using System.Collections.Generic;

namespace UmlDiagramDesigner.CodeGeneration.DTO
{
    public class CombinedClassDTO
    {
        public CombinedClassDTO()
        {
            ForeignKeys = new HashSet<ForeignKeyConstraint>();
            Attributes = new HashSet<DataAttribute>();
        }

        public string Name { get; set; }

        public PrimaryKey PrimaryKey { get; set; }

        public HashSet<ForeignKeyConstraint> ForeignKeys { get; set; }

        public HashSet<DataAttribute> Attributes { get; set; }

        public ICollection<Class> CombinedOf { get; set; }
    }
}
