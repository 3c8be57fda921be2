/*
 * Maps every class, roots and descendants alike, to its own table, then appends junction tables,
 * foreign key constraints and triggers, in that order. All tables are written first, so the later
 * ALTER TABLE and REFERENCES clauses come after the CREATE TABLE statements they name. A to-one
 * key becomes a column in GenerateAttributes and a constraint in GenerateForeignKeys. Each child
 * class adds a "<ChildName>Id" column and constraint to its parent's table, while many-to-many
 * keys go to the base class's junction tables.
 */
using System;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public class TablePerTypeGenerator : TableGeneratorBase
    {
        public TablePerTypeGenerator(ISqlProperties sqlProperties)
        {
            SqlProperties = sqlProperties;
        }

        public override string GenerateTables(IEnumerable<Class> classes)
        {
            var builder = new StringBuilder();

            // Materialised once because the classes are enumerated four times below.
            var classArray = classes.ToArray();

            foreach (var rootClass in classArray.Where(c => c.Ancestor == null))
            {
                // Each tree's classes are written in traversal order; Cast throws if a node is not
                // a Class.
                var orderedClasses =
                    rootClass.DepthFirstTraversal(false).Cast<Class>().ToArray();

                foreach (var clazz in orderedClasses)
                {
                    builder.AppendLine(GenerateTable(clazz));
                }
            }

            builder.AppendLine(GenerateJunctionTables(classArray));

            builder.AppendLine(GenerateForeignKeys(classArray));

            // Triggers of all classes are flattened into one array, so the trigger header is
            // written once for the whole diagram.
            builder.AppendLine(
                GenerateTriggers(classArray.SelectMany(c => c.Triggers).ToArray()));

            return builder.ToString();
        }

        private string GenerateForeignKeys(Class[] classes)
        {
            var keyBuilder = new StringBuilder();
            var isKeyHeaderAdded = true;

            foreach (var clazz in classes)
            {
                // Only keys whose target multiplicity is One or ZeroToOne become
                // constraints. These are the same keys that GenerateAttributes added as columns.
                foreach (
                    var foreignKey in
                        clazz.Compositions.Union(clazz.Aggregations)
                            .Union(clazz.Associations)
                            .Where(fk=>fk.TargetMultiplicity == MultiplicityType.One ||
                                    fk.TargetMultiplicity == MultiplicityType.ZeroToOne))
                {
                    if (isKeyHeaderAdded)
                    {
                        keyBuilder.AppendLine();
                        keyBuilder.AppendLine(GenerateComment("Generating foreign keys"));
                        keyBuilder.AppendLine();
                        isKeyHeaderAdded = false;
                    }
                    keyBuilder.AppendLine(GenerateForeignKeyConstraint(foreignKey));
                }

                //Special case when 1x1 and 1x0..1
                foreach (var child in clazz.Children)
                {
                    // Puts the constraint on the parent's table. For example, on class Employee,
                    // with child Manager whose key Id belongs to Manager, this gives "ALTER TABLE
                    // Employee ADD FOREIGN KEY (ManagerId) REFERENCES Manager(Id)". Each child
                    // must have a primary key, because its DataType and Name are read.
                    keyBuilder.AppendLine(
                        GenerateForeignKeyConstraint(new ForeignKeyConstraint
                        {
                            Name = $"{child.Name}Id",
                            DataType = child.PrimaryKey.DataType,
                            PartOf = clazz,
                            References = child.PrimaryKey,
                            SourceMultiplicity = MultiplicityType.ZeroToOne,
                            TargetMultiplicity = MultiplicityType.ZeroToOne
                        }));
                }
            }
            return keyBuilder.ToString();
        }

        private string GenerateTable(Class @class)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"CREATE TABLE {ValidateString(@class.Name)}");
            builder.AppendLine("(");
            builder.Append(GenerateAttributes(@class).InsertTabsAtStartOfEachLine(1));
            builder.AppendLine(");");

            return builder.ToString();
        }

        private string GenerateAttributes(Class @class)
        {
            var builder = new StringBuilder();

            // Column order is the key, then attributes, then to-one foreign keys, then child key
            // columns.
            if (@class.PrimaryKey != null)
            {
                builder.AppendLine(
                    $"{ValidateString(@class.PrimaryKey.Name)} {SqlProperties.DataTypes[@class.PrimaryKey.DataType]} PRIMARY KEY,");
            }

            foreach (var attribute in @class.Attributes)
            {
                builder.AppendLine($"{ValidateString(attribute.Name)} {SqlProperties.DataTypes[attribute.DataType]} ,");
            }

            // Only keys whose target end is One or ZeroToOne get a column, in aggregation,
            // association, composition order. For example, Invoice with an association key
            // CustomerId to Customer gets a "CustomerId <type>," line, which GenerateForeignKeys
            // later constrains.
            foreach (var foreignKey in @class.Aggregations.Union(@class.Associations).Union(@class.Compositions)
                .Where(fk=>fk.TargetMultiplicity == MultiplicityType.ZeroToOne ||
                           fk.TargetMultiplicity == MultiplicityType.One))
            {
                builder.AppendLine(
                    $"{ValidateString(foreignKey.Name)} {SqlProperties.DataTypes[foreignKey.DataType]},");
            }

            // The child's key column is named "<ChildName>Id", the column GenerateForeignKeys
            // constrains.
            foreach (var child in @class.Children)
            {
                builder.AppendLine(
                    $"{ValidateString($"{child.Name}Id")} {SqlProperties.DataTypes[child.PrimaryKey.DataType]},");
            }

            // Drops the comma and the newline after the last column, whatever the newline is. The
            // table must yield at least one column, or Remove throws.
            builder.Remove(builder.Length - Environment.NewLine.Length - 1, Environment.NewLine.Length + 1);

            return builder.ToString();
        }
    }
}
