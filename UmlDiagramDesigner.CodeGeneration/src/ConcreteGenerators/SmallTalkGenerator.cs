/*
 * Turns a diagram into Smalltalk class definitions. The classes are sorted so that ancestors are
 * defined first. Each one becomes a "subclass:" message whose instanceVariableNames string lists
 * the key, the attributes and the navigation constraints. No namespaces, imports, constructors or
 * accessors are produced, and the header banner is overridden to suit the language's comment
 * syntax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public class SmallTalkGenerator : ObjectOrientedLanguageGenerator
    {
        public SmallTalkGenerator(IOopLanguageProperties languageProperties)
            : base(languageProperties)
        {
        }

        public override string LanguageName
        {
            get { return "SmallTalk"; }
        }

        public override string FileExtension
        {
            get { return ".st"; }
        }

        protected override string GenerateMainContent(Diagram diagram)
        {
            var sb = new StringBuilder();
            
            sb.AppendLine();

            // Sorting on the number of ancestors puts every superclass before its subclasses, so
            // their definitions come before subclasses that use them, at any depth.
            foreach (var @class in diagram.Classes.OrderBy(CountAncestors))
            {
                sb.AppendLine(GenerateClass(@class));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Walks the Ancestor chain upward and counts every step. A class with no ancestor gives 0,
        /// and C with ancestor B whose ancestor is A gives 2.
        /// </summary>
        private static int CountAncestors(Class @class)
        {
            var count = 0;
            for (var ancestor = @class.Ancestor; ancestor != null; ancestor = ancestor.Ancestor)
                count++;
            return count;
        }

        /// <summary>
        /// Returns an empty list. GenerateMainContent here never calls GenerateNamespaceImports
        /// anyway.
        /// </summary>
        protected override IList<string> RequiredNamespaces
        {
            get { return new List<string>(); }
        }

        protected override string GenerateClass(Class @class)
        {
            var sb = new StringBuilder();
            // Both branches emit the same message and differ only in the receiver: Object for a
            // root class, otherwise the ancestor's name.
            if (@class.Ancestor == null)
            {
                sb.AppendLine(string.Format("Object subclass: #{0}", @class.Name));
                // The variable list is placed inside the quoted string after a leading space, and
                // GenerateAttributes leaves a trailing space after every name.
                sb.Append(string.Format("instanceVariableNames: ' {0}'", GenerateAttributes(@class)).InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("classVariableNames: ''").InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("poolDictionaries: ''").InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("category: 'nil'!").InsertTabsAtStartOfEachLine());
            }
            else
            {
                sb.AppendLine(string.Format("{0} subclass: #{1}", @class.Ancestor.Name, @class.Name));
                sb.Append(string.Format("instanceVariableNames: ' {0}'", GenerateAttributes(@class)).InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("classVariableNames: ''").InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("poolDictionaries: ''").InsertTabsAtStartOfEachLine());
                sb.Append(string.Format("category: 'nil'!").InsertTabsAtStartOfEachLine());

            }

            return sb.ToString();
        }

        /// <summary>
        /// Collects the instance variable names in order (key, attributes, then the navigation
        /// constraints) as one string, with each name followed by a space. A class with nothing to
        /// list yields an empty string.
        /// </summary>
        public string GenerateAttributes(Class @class)
        {
            var sb = new StringBuilder();
            if (@class.PrimaryKey != null)
            {
                sb.Append(string.Format("{0} ", @class.PrimaryKey.Name));
            }

            foreach (var attribute in @class.Attributes)
            {
                sb.Append(string.Format("{0} ", attribute.Name));
            }

            // Union removes repeated constraints, so no variable name is listed twice. The names
            // are used unchanged, without pluralising.
            foreach (var constraint in @class.Aggregations.Union(@class.Associations).Union(@class.Compositions))
            {
                sb.Append(string.Format("{0} ", constraint.Name));
            }

            return sb.ToString();

        }

        /// <summary>
        /// The comment marker appears only at the start of the first line and the end of the last
        /// line. The whole banner is therefore one comment spanning several lines, whereas the base
        /// version prefixes every line with the marker.
        /// </summary>
        protected override string GenerateOpening()
        {
            var sb = new StringBuilder();
            string comment;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.Comment, out comment))
            {
                sb.AppendLine(string.Format("{0}***************************************************", comment));
                sb.AppendLine();
                sb.AppendLine(string.Format("This code was automatically generated to {0} language from UML diagram on {1}.", LanguageName, DateTime.Now.ToShortDateString()));
                sb.AppendLine(string.Format("Use at your own risk."));
                sb.AppendLine();
                sb.AppendLine(string.Format("***************************************************{0}", comment));
            }


            return sb.ToString();
        }
    }

}
