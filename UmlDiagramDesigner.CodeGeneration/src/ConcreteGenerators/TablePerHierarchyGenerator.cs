/*
 * Maps each inheritance tree to a single table. Classes without an ancestor are taken as roots.
 * CreateCombinedClass walks each root's tree and pools the key, attributes and foreign keys of its
 * classes into a CombinedClassDTO. GenerateSingleTable then renders that DTO as one CREATE TABLE,
 * whose columns come from GenerateAttributes. Only CREATE TABLE statements are written here; the
 * base class's foreign key, junction table and trigger helpers are not called.
 */
using System;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.DTO;
using UmlDiagramDesigner.Core;
using UmlDiagramDesigner.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public class TablePerHierarchyGenerator : TableGeneratorBase
    {
        /// <summary>
        /// SqlProperties must be set here, because every data type lookup and ValidateString call
        /// reads it.
        /// </summary>
        public TablePerHierarchyGenerator(ISqlProperties sqlProperties)
        {
            SqlProperties = sqlProperties;
        }

        public override string GenerateTables(IEnumerable<Class> classes)
        {
            var combinedClasses = classes
                .Where(@class => @class.Ancestor == null)
                .Select(CreateCombinedClass).ToArray();

            var builder = new StringBuilder();

            foreach (var combinedClass in combinedClasses)
            {
                builder.AppendLine(GenerateSingleTable(combinedClass));
            }

            builder.AppendLine();

            return builder.ToString();
        }

        private string GenerateSingleTable(CombinedClassDTO combinedClass)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"CREATE TABLE {ValidateString(combinedClass.Name)}");
            builder.AppendLine("(");
            // Append adds no newline of its own, and GenerateAttributes has already stripped the
            // last column's comma and newline, so ");" follows that column's text.
            builder.Append(GenerateAttributes(combinedClass).InsertTabsAtStartOfEachLine(1));
            builder.AppendLine(");");

            return builder.ToString();
        }

        private string GenerateAttributes(CombinedClassDTO combinedClass)
        {
            var builder = new StringBuilder();

            // Columns are written as the key, then the pooled attributes, then the pooled foreign
            // keys, in the order the sets enumerate them.
            if (combinedClass.PrimaryKey != null)
            {
                builder.AppendLine(
                    $"{combinedClass.PrimaryKey.Name} {SqlProperties.DataTypes[combinedClass.PrimaryKey.DataType]} PRIMARY KEY,");
            }

            foreach (var attribute in combinedClass.Attributes)
            {
                builder.AppendLine($"{attribute.Name} {SqlProperties.DataTypes[attribute.DataType]},");
            }

            foreach (var foreignKey in combinedClass.ForeignKeys)
            {
                builder.AppendLine($"{foreignKey.Name} {SqlProperties.DataTypes[foreignKey.DataType]},");
            }

            // Drops the comma and the newline left by the last column line, whatever the newline
            // is. At least one column must have been written, or the length goes negative and
            // Remove throws.
            builder.Remove(builder.Length - Environment.NewLine.Length - 1, Environment.NewLine.Length + 1);

            return builder.ToString();
        }

        private CombinedClassDTO CreateCombinedClass(Class rootClass)
        {
            // Only items of type Class are kept, so any other node in the traversal is skipped
            // without error.
            var combinedOfClasses = rootClass.DepthFirstTraversal(false).OfType<Class>().ToArray();

            var combinedClass = new CombinedClassDTO
            {
                Name = rootClass.Name,
                CombinedOf = combinedOfClasses
            };

            foreach (var @class in combinedOfClasses)
            {
                // When several classes in the hierarchy declare a primary key, the root's (the
                // first one visited) is the table's key.
                if (@class.PrimaryKey != null && combinedClass.PrimaryKey == null)
                {
                    combinedClass.PrimaryKey = @class.PrimaryKey;
                }

                // The HashSets drop an attribute or key that another class of the same tree
                // already added.
                foreach (var attribute in @class.Attributes)
                {
                    combinedClass.Attributes.Add(attribute);
                }

                // Association, aggregation and composition keys all become plain columns, whatever
                // their multiplicity; Union already removes a key that is listed twice.
                foreach (var foreignKey in @class.Associations.Union(@class.Aggregations).Union(@class.Compositions))
                {
                    combinedClass.ForeignKeys.Add(foreignKey);
                }
            }

            return combinedClass;
        }
    }
}
