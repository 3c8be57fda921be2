using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Data
{
    /// <summary>
    /// A key column of the owning class (PartOf) that references another class's primary key, with
    /// the multiplicities of both ends of the relationship.
    /// </summary>
    public class ForeignKeyConstraint : DataAttribute
    {
        public PrimaryKey References { get; set; }

        public MultiplicityType SourceMultiplicity { get; set; }

        public MultiplicityType TargetMultiplicity { get; set; }
    }
}
