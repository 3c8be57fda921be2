/*
 * Base for every language generator. GenerateCode assembles the output by concatenating
 * GenerateOpening, a blank line, the subclass's GenerateMainContent and GenerateEnding, in that
 * order. A single StringBuilder per instance holds the result and is reused across calls. The
 * default opening is a dated banner and the default ending is empty.
 */
using System;
using System.Text;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;

namespace UmlDiagramDesigner.CodeGeneration
{
    public abstract class GeneratorBase
    {
        /// <summary>
        /// Shared by every call to GenerateCode on this instance, which is why that method clears
        /// it first.
        /// </summary>
        protected StringBuilder FinalStringBuilder;

        public abstract string LanguageName { get; }
        public abstract string FileExtension { get; }

        protected abstract string GenerateMainContent(Diagram diagram);

        protected GeneratorBase(ILanguageProperties languageProperties)
        {
            FinalStringBuilder = new StringBuilder();
            LanguageProperties = languageProperties;
        }

        public ILanguageProperties LanguageProperties { get; private set; }

        public string GenerateCode(Diagram diagram)
        {
            // Clearing first keeps text from an earlier diagram out of this result.
            FinalStringBuilder.Clear();
            FinalStringBuilder.AppendLine(GenerateOpening());
            FinalStringBuilder.AppendLine();
            FinalStringBuilder.AppendLine(GenerateMainContent(diagram));
            FinalStringBuilder.AppendLine(GenerateEnding());

            return FinalStringBuilder.ToString();
        }

        /// <summary>
        /// Writes a banner in which every line starts with the Comment marker, including the
        /// current date. It produces nothing when the language has no Comment feature.
        /// </summary>
        protected virtual string GenerateOpening()
        {
            var sb = new StringBuilder();
            string comment;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.Comment, out comment))
            {
                sb.AppendLine(string.Format("{0}***************************************************", comment));
                sb.AppendLine();
                sb.AppendLine(string.Format("{0}This code was automatically generated to {1} language from UML diagram on {2}.", comment, LanguageName, DateTime.Now.ToShortDateString()));
                sb.AppendLine(string.Format("{0}Use at your own risk.", comment));
                sb.AppendLine();
                sb.AppendLine(string.Format("{0}***************************************************", comment));
            }
           
            return sb.ToString();
        }

        protected virtual string GenerateEnding()
        {
            return string.Empty;
        }
    }
}
