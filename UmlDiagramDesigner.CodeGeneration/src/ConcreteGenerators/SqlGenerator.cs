/*
 * Turns a diagram into one SQL script: the injected table generator writes the tables for all
 * classes, then the views follow after a blank line. Escaping and the comment prefix come from the
 * table generator's SqlProperties, the same object handed to the base class, so both parts share
 * one keyword set and feature map.
 */
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UmlDiagramDesigner.CodeGeneration.DTO;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public class SqlGenerator : GeneratorBase
    {
        /// <summary>
        /// The table generator's SqlProperties is read before the body runs, so the argument must
        /// not be null.
        /// </summary>
        public SqlGenerator(ISqlTableGenerator tableGenerator)
            : base(tableGenerator.SqlProperties)
        {
            TableGenerator = tableGenerator;
        }

        public ISqlTableGenerator TableGenerator { get; set; }

        public override string LanguageName
        {
            get { return "SQL"; }
        }

        public override string FileExtension
        {
            get { return ".sql"; }
        }

        protected override string GenerateMainContent(Diagram diagram)
        {
            var builder = new StringBuilder();

            builder.AppendLine(TableGenerator.GenerateTables(diagram.Classes));
            builder.AppendLine();
            builder.AppendLine(GenerateViews(diagram.Views));

            return builder.ToString();
        }

        

        protected virtual string GenerateViews(IEnumerable<View> views)
        {
            var builder = new StringBuilder();
            // Starts true and is cleared once the header is written, so it really marks the header
            // as still pending; with no views nothing, not even the header, is written.
            var isHeaderAdded = true;

            foreach (var view in views)
            {
                if (isHeaderAdded)
                {
                    builder.AppendLine();
                    builder.AppendLine(GenerateComment("Generating views"));
                    builder.AppendLine();
                    isHeaderAdded = false;
                }

                builder.AppendLine(GenerateView(view));
            }

            return builder.ToString();
        }

        protected virtual string GenerateView(View view)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"CREATE VIEW {ValidateString(view.Name)} AS");
            // Each column is qualified by its owning class. For example, attributes Name and Age
            // of Customer and Total of Invoice give "SELECT
            // Customer.Name,Customer.Age,Invoice.Total"; only the class part goes through
            // ValidateString.
            builder.AppendLine(
                $"SELECT {string.Join(",", view.Attributes.Select(attribute => $"{ValidateString(attribute.PartOf.Name)}.{attribute.Name}"))}");
            // Grouping by owner name lists each class once, in first-seen order, so the example
            // above yields "FROM Customer,Invoice;", with the tables simply comma-separated.
            builder.AppendLine($"FROM {string.Join(",", view.Attributes.GroupBy(att => att.PartOf.Name).Select(g => ValidateString(g.Key)))};");

            return builder.ToString();
        }

        protected string GenerateComment(string comment)
        {
            return $"{TableGenerator.SqlProperties.Features[LanguageFeature.Comment]} {comment}";
        }

        /// <summary>
        /// A name is wrapped in the escape character only when its upper-cased form is in the
        /// keyword set, as TableGeneratorBase matches it.
        /// </summary>
        protected string ValidateString(string input)
        {
            if (TableGenerator.SqlProperties.Keywords.Contains(input.ToUpperInvariant()))
            {
                return $"{TableGenerator.SqlProperties.Features[LanguageFeature.EscapeCharacter]}{input}{TableGenerator.SqlProperties.Features[LanguageFeature.EscapeCharacter]}";
            }
            return input;
        }
    }
}
