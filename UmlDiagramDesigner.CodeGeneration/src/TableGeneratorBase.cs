/*
 * Holds the SQL pieces shared by the table strategies: foreign key ALTER TABLE statements, trigger
 * stubs, many-to-many junction tables, comment lines and keyword escaping. The helpers read
 * SqlProperties for data types, trigger events, the comment prefix, the escape character and the
 * keyword set. The TablePerHierarchy and TablePerType constructors assign it, and it must be set
 * before any generation call. Subclasses supply GenerateTables and choose which helpers to call
 * and in what order.
 */
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace UmlDiagramDesigner.CodeGeneration
{
    public abstract class TableGeneratorBase : ISqlTableGenerator
    {
        public ISqlProperties SqlProperties { get; set; }

        public abstract string GenerateTables(IEnumerable<Class> classes);

        /// <summary>
        /// Writes the constraint on the owning class's table and points it at the referenced key's
        /// table and column. For example, key CustomerId in Invoice referencing Customer.Id gives
        /// "ALTER TABLE Invoice", "ADD FOREIGN KEY (CustomerId)", "REFERENCES Customer(Id)", one
        /// clause per line with no closing semicolon.
        /// </summary>
        protected virtual string GenerateForeignKeyConstraint(ForeignKeyConstraint foreignKey)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"ALTER TABLE {ValidateString(foreignKey.PartOf.Name)}");
            builder.AppendLine($"ADD FOREIGN KEY ({ValidateString(foreignKey.Name)})");
            builder.AppendLine(
                $"REFERENCES {ValidateString(foreignKey.References.PartOf.Name)}({ValidateString(foreignKey.References.Name)})");

            return builder.ToString();
        }

        protected virtual string GenerateTrigger(Trigger trigger)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"CREATE TRIGGER {ValidateString(trigger.Name)} ON {ValidateString(trigger.OnTable.Name)}");
            // The trigger's event is mapped to its SQL clause through SqlProperties.TriggerEvents;
            // the body holds only a placeholder comment.
            builder.AppendLine(SqlProperties.TriggerEvents[trigger.Event]);
            builder.AppendLine("AS");
            builder.AppendLine("BEGIN");
            builder.AppendLine(GenerateComment("Insert your trigger code here..."));
            builder.AppendLine("END");

            return builder.ToString();
        }

        protected string GenerateTriggers(Trigger[] triggers)
        {
            var triggerBuilder = new StringBuilder();

            // The header appears only when there is at least one trigger, so an empty array yields
            // an empty string.
            if (triggers.Any())
            {
                triggerBuilder.AppendLine();
                triggerBuilder.AppendLine(GenerateComment("Generating triggers"));
                triggerBuilder.AppendLine();
            }

            foreach (var trigger in triggers)
            {
                triggerBuilder.AppendLine(GenerateTrigger(trigger));
            }

            return triggerBuilder.ToString();
        }

        protected string GenerateJunctionTables(Class[] classes)
        {
            var junctionBuilder = new StringBuilder();
            // Starts true and is cleared after the header is written, so the header appears once,
            // and not at all when no key qualifies.
            var isJunctionHeaderAdded = true;

            foreach (var clazz in classes)
            {
                // A junction table is created only when both ends are ZeroToMany or OneToMany.
                // Those keys get no column in GenerateAttributes.
                foreach (
                    var foreignKey in
                        //Special case where many to many
                        clazz.Compositions.Union(clazz.Aggregations)
                            .Union(clazz.Associations).Where(fk=>(fk.SourceMultiplicity == MultiplicityType.ZeroToMany ||
                                                                 fk.SourceMultiplicity == MultiplicityType.OneToMany) &&
                                                                 (fk.TargetMultiplicity == MultiplicityType.ZeroToMany ||
                                                                 fk.TargetMultiplicity == MultiplicityType.OneToMany)))
                {
                    if (isJunctionHeaderAdded)
                    {
                        junctionBuilder.AppendLine();
                        junctionBuilder.AppendLine(GenerateComment("Generating junction tables"));
                        junctionBuilder.AppendLine();
                        isJunctionHeaderAdded = false;
                    }
                    // Union drops a key listed under more than one relationship kind, so such a
                    // key yields one junction table per class.
                    junctionBuilder.AppendLine(GenerateJunctionTable(foreignKey));
                }
            }

            return junctionBuilder.ToString();
        }

        private string GenerateJunctionTable(ForeignKeyConstraint foreignKey)
        {
            var builder = new StringBuilder();
            // The name joins the owner and target class names; for example, Student and Course
            // give Pluralize("StudentCourse"), which is then checked against the keywords.
            var className = foreignKey.PartOf.Name + foreignKey.References.PartOf.Name;

            builder.AppendLine($"CREATE TABLE {ValidateString(className.Pluralize())}");
            builder.AppendLine("(");
            // The first column copies the owner's primary key name and type and references the
            // owner's table. The second copies the referenced key and references its table.
            // Together they form the composite primary key, so the owner must have a primary key.
            builder.Append(
                $"{ValidateString(foreignKey.PartOf.PrimaryKey.Name)} {SqlProperties.DataTypes[foreignKey.PartOf.PrimaryKey.DataType]} REFERENCES {ValidateString(foreignKey.PartOf.Name)} ({ValidateString(foreignKey.PartOf.PrimaryKey.Name)}),"
                    .InsertTabsAtStartOfEachLine(1));
            builder.Append(
                $"{ValidateString(foreignKey.References.Name)} {SqlProperties.DataTypes[foreignKey.References.DataType]} REFERENCES {ValidateString(foreignKey.References.PartOf.Name)} ({ValidateString(foreignKey.References.Name)}),"
                    .InsertTabsAtStartOfEachLine(1));
            builder.Append(
                $"PRIMARY KEY ({ValidateString(foreignKey.PartOf.PrimaryKey.Name)}, {ValidateString(foreignKey.References.Name)})"
                    .InsertTabsAtStartOfEachLine(1));
            builder.AppendLine(");");

            return builder.ToString();
        }

        protected virtual string GenerateComment(string comment)
        {
            return $"{SqlProperties.Features[LanguageFeature.Comment]} {comment}";
        }

        /// <summary>
        /// Upper-casing makes the match case-insensitive only if Keywords holds upper-case entries.
        /// A match is wrapped in the escape character on both sides; anything else is returned
        /// unchanged.
        /// </summary>
        protected virtual string ValidateString(string input)
        {
            if (SqlProperties.Keywords.Contains(input.ToUpperInvariant()))
            {
                return $"{SqlProperties.Features[LanguageFeature.EscapeCharacter]}{input}{SqlProperties.Features[LanguageFeature.EscapeCharacter]}";
            }

            return input;
        }
    }
}
