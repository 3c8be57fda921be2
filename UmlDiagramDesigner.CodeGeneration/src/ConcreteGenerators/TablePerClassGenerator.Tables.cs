/*
 * Produces the SQL script that maps a class hierarchy to one table per concrete class.
 * GenerateTables walks each root depth-first, so a parent's table is written before its
 * descendants' tables, then adds junction tables, every foreign key constraint and the triggers.
 * Each table is flattened from the class's lineage: the nearest primary key, then the attributes
 * from the root down, then the single-target foreign keys of the whole lineage, each copied with
 * PartOf set to the class. Constraints follow all CREATE TABLE statements, so a key may reference
 * a table written later in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    /// <summary>
    /// Table per concrete class: every class gets one table holding its own columns and those of
    /// all its ancestors, so no table refers to its parent.
    /// </summary>
    public partial class TablePerClassGenerator
    {
        public TablePerClassGenerator(ISqlProperties sqlProperties)
        {
            SqlProperties = sqlProperties;
        }

        public override string GenerateTables(IEnumerable<Class> classes)
        {
            var builder = new StringBuilder();
            // Only root classes start a walk, so a non-root class in the input is emitted only
            // through its root, and its descendants are reached through Children.
            var orderedClasses = classes.Where(c => c.Ancestor == null)
                .SelectMany(root => root.DepthFirstTraversal(false).Cast<Class>())
                .ToArray();

            foreach (var @class in orderedClasses)
            {
                builder.AppendLine(GenerateTable(@class));
            }

            builder.AppendLine(GenerateJunctionTables(orderedClasses));

            // Materialised once because GetForeignKeyColumns builds new constraint objects on
            // every enumeration, and the result is read twice below.
            var foreignKeys = orderedClasses.SelectMany(GetForeignKeyColumns).ToArray();
            if (foreignKeys.Any())
            {
                builder.AppendLine();
                builder.AppendLine(GenerateComment("Generating foreign keys"));
                builder.AppendLine();
            }

            foreach (var foreignKey in foreignKeys)
            {
                builder.AppendLine(GenerateForeignKeyConstraint(foreignKey));
            }

            builder.AppendLine(GenerateTriggers(orderedClasses.SelectMany(c => c.Triggers).ToArray()));

            return builder.ToString();
        }

        /// <summary>
        /// The class first, then its ancestors up to the root.
        /// </summary>
        private static Class[] GetLineage(Class @class)
        {
            return @class.DepthFirstTraversal(true).Cast<Class>().ToArray();
        }

        /// <summary>
        /// Single-target keys of the class and its ancestors, each owned by this class's table.
        /// </summary>
        private static IEnumerable<ForeignKeyConstraint> GetForeignKeyColumns(Class @class)
        {
            // Union drops a key only when the same object sits in two of the lists. A key
            // inherited from Base is copied for each descendant, so both the Base and Derived
            // tables get its column. Keys whose target multiplicity is many are skipped here.
            return GetLineage(@class)
                .SelectMany(c => c.Associations.Union(c.Aggregations).Union(c.Compositions))
                .Where(fk => fk.TargetMultiplicity == MultiplicityType.One ||
                             fk.TargetMultiplicity == MultiplicityType.ZeroToOne)
                .Select(fk => new ForeignKeyConstraint
                {
                    Name = fk.Name,
                    DataType = fk.DataType,
                    PartOf = @class,
                    References = fk.References,
                    SourceMultiplicity = fk.SourceMultiplicity,
                    TargetMultiplicity = fk.TargetMultiplicity
                });
        }

        private string GenerateTable(Class @class)
        {
            var lineage = GetLineage(@class);
            // The nearest key wins: the class's own, else the closest ancestor's.
            var primaryKey = lineage.Select(c => c.PrimaryKey).FirstOrDefault(key => key != null);
            // Every column line ends in a comma and a newline. A class with no key, attribute or
            // foreign key anywhere in its lineage leaves this builder empty, and the trim below
            // then throws.
            var columns = new StringBuilder();

            if (primaryKey != null)
            {
                columns.AppendLine(
                    $"{ValidateString(primaryKey.Name)} {SqlProperties.DataTypes[primaryKey.DataType]} PRIMARY KEY,");
            }

            // The lineage runs from the class upward, so it is reversed here. For a lineage of
            // [Derived, Base], the Base attributes come first.
            foreach (var attribute in lineage.Reverse().SelectMany(c => c.Attributes))
            {
                columns.AppendLine($"{ValidateString(attribute.Name)} {SqlProperties.DataTypes[attribute.DataType]},");
            }

            foreach (var foreignKey in GetForeignKeyColumns(@class))
            {
                columns.AppendLine($"{ValidateString(foreignKey.Name)} {SqlProperties.DataTypes[foreignKey.DataType]},");
            }

            // Drops the comma and the newline after the last column, whatever the newline is.
            columns.Remove(columns.Length - Environment.NewLine.Length - 1, Environment.NewLine.Length + 1);

            var builder = new StringBuilder();
            builder.AppendLine($"CREATE TABLE {ValidateString(@class.Name)}");
            builder.AppendLine("(");
            // The trimmed columns end without a newline, so ");" lands on the same line as the
            // last column.
            builder.Append(columns.ToString().InsertTabsAtStartOfEachLine(1));
            builder.AppendLine(");");

            return builder.ToString();
        }
    }
}
