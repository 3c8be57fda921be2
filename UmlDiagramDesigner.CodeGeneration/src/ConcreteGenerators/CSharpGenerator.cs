/*
 * Turns a diagram into C# source text: GenerateMainContent writes the namespace imports and the
 * namespace opening, then each class, indented, and closes the namespace. GenerateClass emits a
 * header, a constructor and the properties for every class. GenerateConstructor and
 * GenerateAttributes fetch the language's Public accessibility from LanguageProperties and
 * substitute an empty string when it has no entry. Compositions drive the constructor parameters.
 * Primary key, attributes and all three kinds of navigation constraint become auto-properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
	public class CSharpGenerator : ObjectOrientedLanguageGenerator
	{
	    public CSharpGenerator(IOopLanguageProperties languageProperties) : base(languageProperties)
		{

        }

	    /// <summary>
	    /// Cache for RequiredNamespaces, filled the first time the property is read.
	    /// </summary>
	    private IList<string> _requiredNamespaces;
	    protected override IList<string> RequiredNamespaces
	    {
	        // The ?? assignment creates the array once, and later reads return that same instance.
	        get { return _requiredNamespaces ?? (_requiredNamespaces = new[] { "System", "System.Collections.Generic" }); }
	    }

        public override string LanguageName
        {
            get { return "C#"; }
        }

        public override string FileExtension
        {
            get { return ".cs"; }
        }

        /// <summary>
        /// The order matters because the imports must come before the namespace opening and every
        /// class must sit between the opening and GenerateNamespaceEnd. Each class goes through
        /// InsertTabsAtStartOfEachLine to nest it inside the namespace block.
        /// </summary>
        protected override string GenerateMainContent(Diagram diagram)
        {
            var sb = new StringBuilder();

            sb.AppendLine(GenerateNamespaceImports());

            sb.AppendLine(GenerateNamespaceStart(diagram.Name));

            foreach (var @class in diagram.Classes)
            {
                sb.AppendLine(GenerateClass(@class).InsertTabsAtStartOfEachLine());
            }

            sb.AppendLine(GenerateNamespaceEnd());

            return sb.ToString();
        }

	    /// <summary>
	    /// Overrides the base so that a constructor and the property list sit inside the class
	    /// block. Both are indented one level deeper than the header and the braces.
	    /// </summary>
	    protected override string GenerateClass(Class @class)
		{
			var sb = new StringBuilder();

			sb.AppendLine(GenerateClassName(@class));
			sb.AppendLine(GenerateStartBlock());
            sb.AppendLine(GenerateConstructor(@class).InsertTabsAtStartOfEachLine());
            sb.AppendLine(GenerateAttributes(@class).InsertTabsAtStartOfEachLine());
            sb.AppendLine(GenerateEndBlock());

			return sb.ToString();
		}

		/// <summary>
		/// Builds a constructor that takes one parameter per composition, with each parameter's
		/// type from GenerateNavPropertyDataType and its name from DetermineNavPropertyName passed
		/// through ToCamelCase.
		/// </summary>
		private string GenerateConstructor(Class @class)
		{

            string accessibility;
            LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);

			// A class with no compositions gets an empty parameterless constructor on a single
			// line.
			if (@class.Compositions.Count == 0)
			{
				return string.Format("{0} {1}() {2}{3}", accessibility ?? string.Empty, @class.Name, GenerateStartBlock(), GenerateEndBlock());
			}

			var sb = new StringBuilder();

			sb.AppendLine(string.Format("{0} {1}(", accessibility ?? string.Empty, @class.Name));

			foreach (var composition in @class.Compositions)
			{
				// Every parameter is written with a trailing comma. For two compositions this
				// gives "T1 a,T2 b," before the trim.
				sb.Append(string.Format("{0} {1},", LanguageProperties.GenerateNavPropertyDataType(composition), DetermineNavPropertyName(composition).ToCamelCase()));
			}

			// The Count check above guarantees at least one parameter, so the last character is
			// always a comma, and it is removed here.
			sb.Remove(sb.Length - 1, 1);
			// Closes the parameter list, starts a new line and opens the constructor body, whose
			// lines come from GenerateConstructorInitializations.
			sb.Append(string.Format(") \n {0}", GenerateStartBlock()));
			sb.Append(GenerateConstructorInitializations(@class.Compositions).InsertTabsAtStartOfEachLine());

			sb.AppendLine(GenerateEndBlock());

			return sb.ToString();

		}

		/// <summary>
		/// Emits one assignment per constraint. The left side uses the same name as the navigation
		/// property that GenerateAttributes declares.
		/// </summary>
		private string GenerateConstructorInitializations(IEnumerable<ForeignKeyConstraint> attributes)
		{
			var sb = new StringBuilder();

			foreach (var attribute in attributes)
			{
			    // Assigns the camel-cased parameter to the PascalCase property written in GenerateAttributes.
			    sb.AppendLine(string.Format("this.{0} = {1}{2}", DetermineNavPropertyName(attribute),
			        DetermineNavPropertyName(attribute).ToCamelCase(), GenerateLineEnd()));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Lists the primary key, then the attributes, then the navigation properties, all as
		/// public auto-properties with get and set.
		/// </summary>
		private string GenerateAttributes(Class @class)
		{
			var sb = new StringBuilder();

		    string comment;
		    // When the language defines no Comment feature, comment stays null and string.Format
		    // renders it as empty text in the header lines below.
		    LanguageProperties.Features.TryGetValue(LanguageFeature.Comment, out comment);

            string accessibility;
            LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);

			if (@class.PrimaryKey != null)
			{
				// The primary key keeps its name unchanged and is written first, with no header
				// comment.
				sb.AppendLine(string.Format("{0} {1} {2} {3}", accessibility ?? string.Empty, LanguageProperties.DataTypes[@class.PrimaryKey.DataType], @class.PrimaryKey.Name, "{ get; set; }"));
			}

			if (@class.Attributes.Any())
			{
				sb.AppendLine();

			    sb.AppendLine(string.Format("{0} Generated attributes.", comment));
				foreach (var attribute in @class.Attributes)
				{
				    sb.AppendLine(string.Format("{0} {1} {2} {3}", accessibility ?? string.Empty, LanguageProperties.DataTypes[attribute.DataType], attribute.Name, "{ get; set; }"));
				}
			}

			if (@class.Aggregations.Any() || @class.Associations.Any() || @class.Compositions.Any())
			{
				sb.AppendLine();

			    sb.AppendLine(string.Format("{0} Generated navigation properties.", comment));
				// Union concatenates aggregations, associations and compositions and drops any
				// constraint that appears in more than one list, so each navigation property is
				// declared once.
				foreach (var constraint in @class.Aggregations.Union(@class.Associations).Union(@class.Compositions))
				{
				    sb.AppendLine(string.Format("{0} {1} {2} {3}", accessibility ?? string.Empty, LanguageProperties.GenerateNavPropertyDataType(constraint), DetermineNavPropertyName(constraint), "{ get; set; }"));
				}
			}

			return sb.ToString();
		}


	}

}
