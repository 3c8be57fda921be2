/*
 * Turns a diagram into Java source text. GenerateMainContent writes a package line, then the
 * imports, then every class, indented. Each class is written as a header, then fields, then a
 * constructor, then a get/set method pair for every field. Fields are named with ToCamelCase of
 * the model names, and the accessors reach them through "this.". Aggregations, not compositions,
 * supply the constructor parameters. The package statement has no block, so nothing closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.ConcreteGenerators
{
    public class JavaGenerator : ObjectOrientedLanguageGenerator
    {
        public JavaGenerator(IOopLanguageProperties languageProperties) : base(languageProperties)
        {
        }

        public override string LanguageName
        {
            get { return "Java"; }
        }

        public override string FileExtension
        {
            get { return ".java"; }
        }

        protected override IList<string> RequiredNamespaces
        {
            // Returns a new array on every read. The namespace-import step in the base class
            // prefixes each entry with the language's import keyword.
            get { return new[] { "java.lang.*", "java.math.*", "java.util.*", "java.sql.*" }; }
        }

        /// <summary>
        /// The package line is written before the imports, the reverse of the C# order, because
        /// Java requires the package declaration at the top of the file.
        /// </summary>
        protected override string GenerateMainContent(Diagram diagram)
        {
            var sb = new StringBuilder();

            sb.AppendLine(GenerateNamespaceStart(diagram.Name));
            sb.AppendLine(GenerateNamespaceImports());

            foreach (var @class in diagram.Classes)
            {
                sb.AppendLine(GenerateClass(@class).InsertTabsAtStartOfEachLine());
            }

            sb.AppendLine(GenerateNamespaceEnd());

            return sb.ToString();
        }

        /// <summary>
        /// Produces a single statement made of the Namespace keyword, the lower-cased diagram name
        /// and the end-line character, with no block. It returns empty when the language defines no
        /// Namespace feature.
        /// </summary>
        protected override string GenerateNamespaceStart(string namespaceName)
        {
            string ns;
            if (LanguageProperties.Features.TryGetValue(LanguageFeature.Namespace, out ns))
            {
                // Indexed directly, not looked up with TryGetValue. This part is reached only
                // after the Namespace feature was found.
                var endLine = LanguageProperties.Features[LanguageFeature.EndLineCharacter];
                return string.Format("{0} {1}{2}", ns, namespaceName.ToLower(), endLine);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns empty because the package statement opened no block.
        /// </summary>
        protected override string GenerateNamespaceEnd()
        {
            return string.Empty;
        }

        protected override string GenerateClass(Class @class)
        {
            var sb = new StringBuilder();

            sb.AppendLine(GenerateClassName(@class));
            sb.AppendLine(GenerateStartBlock());
            sb.AppendLine(GenerateFields(@class).InsertTabsAtStartOfEachLine());
            sb.AppendLine(GenerateConstructor(@class).InsertTabsAtStartOfEachLine());
            sb.AppendLine(GenerateGettersSetters(@class).InsertTabsAtStartOfEachLine());
            sb.AppendLine(GenerateEndBlock());

            return sb.ToString();
        }


        /// <summary>
        /// Unlike the base version, the header carries no accessibility prefix. An ancestor adds
        /// the language's Inheritance keyword followed by the ancestor's name.
        /// </summary>
        protected override string GenerateClassName(Class @class)
        {
            string result;
            

            if (@class.Ancestor == null)
            {
                result = string.Format("class {0}", @class.Name);
            }
            else
            {

                result = string.Format("class {0} {1} {2}", @class.Name,
                    LanguageProperties.Features[LanguageFeature.Inheritance],
                    @class.Ancestor.Name);
            }


            return result;
        }

        /// <summary>
        /// Declares the primary key, the attributes and the union of navigation constraints as
        /// fields. Each field uses the Public accessibility and a camel-cased name and ends with
        /// GenerateLineEnd.
        /// </summary>
        private string GenerateFields(Class @class)
        {
            var sb = new StringBuilder();

            string accessibility;
            LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);

            if (@class.PrimaryKey != null)
            {
                sb.AppendLine(string.Format("{0} {1} {2}{3}", accessibility ?? string.Empty, LanguageProperties.DataTypes[@class.PrimaryKey.DataType], @class.PrimaryKey.Name.ToCamelCase(), GenerateLineEnd()));
            }

            if (@class.Attributes.Any())
            {
                foreach (var attribute in @class.Attributes)
                {
                    sb.AppendLine(string.Format("{0} {1} {2}{3}", accessibility ?? string.Empty,
                        LanguageProperties.DataTypes[attribute.DataType], attribute.Name.ToCamelCase(),
                        GenerateLineEnd()));
                }
            }

            if (@class.Aggregations.Any() || @class.Associations.Any() || @class.Compositions.Any())
            {

                // Union drops a constraint present in more than one of the three lists, so the
                // fields match the accessors that GenerateGettersSetters writes.
                foreach (var constraint in @class.Aggregations.Union(@class.Associations).Union(@class.Compositions))
                {
                    sb.AppendLine(string.Format("{0} {1} {2}{3}", accessibility ?? string.Empty,
                        LanguageProperties.GenerateNavPropertyDataType(constraint),
                        DetermineNavPropertyName(constraint).ToCamelCase(), GenerateLineEnd()));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes a get/set pair for every field GenerateFields declared. The method name uses the
        /// model name as given, and the body reads or writes this.&lt;camel-cased name&gt;.
        /// </summary>
        private string GenerateGettersSetters(Class @class)
        {
            var sb = new StringBuilder();
            string comment;
            LanguageProperties.Features.TryGetValue(LanguageFeature.Comment, out comment);

            string accessibility;
            LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);

            if (@class.PrimaryKey != null)
            {
                sb.AppendLine();
                // The doubled braces in the format are literal braces. With accessibility
                // "public", data type "int" and end-line ";", a key named Id gives "public int
                // getId() { return this.<ToCamelCase of Id>;}".
                sb.AppendLine(string.Format("{0} {1} get{2}() {{ return this.{3}{4}}}", accessibility ?? string.Empty, LanguageProperties.DataTypes[@class.PrimaryKey.DataType], @class.PrimaryKey.Name, @class.PrimaryKey.Name.ToCamelCase(), GenerateLineEnd()));
                // The setter parameter keeps the key's original name and is assigned to the
                // camel-cased field, for example setId(int Id) { this.<field> = Id;}.
                sb.AppendLine(string.Format("{0} void set{1}({2} {3}) {{ this.{4} = {5}{6}}}", accessibility ?? string.Empty, @class.PrimaryKey.Name, LanguageProperties.DataTypes[@class.PrimaryKey.DataType], @class.PrimaryKey.Name, @class.PrimaryKey.Name.ToCamelCase(), @class.PrimaryKey.Name, GenerateLineEnd()));
            }

            if (@class.Attributes.Any())
            {
                sb.AppendLine();

                sb.AppendLine(string.Format("{0} Generated attributes.", comment));
                foreach (var attribute in @class.Attributes)
                {
                    sb.AppendLine(string.Format("{0} {1} get{2}() {{ return this.{3}{4}}}", accessibility ?? string.Empty, LanguageProperties.DataTypes[attribute.DataType], attribute.Name, attribute.Name.ToCamelCase(), GenerateLineEnd()));
                    sb.AppendLine(string.Format("{0} void set{1}({2} {3}) {{ this.{4} = {5}{6}}}", accessibility ?? string.Empty, attribute.Name, LanguageProperties.DataTypes[attribute.DataType], attribute.Name, attribute.Name.ToCamelCase(), attribute.Name, GenerateLineEnd()));
                    sb.AppendLine();
                }
            }

            if (@class.Aggregations.Any() || @class.Associations.Any() || @class.Compositions.Any())
            {
                sb.AppendLine();

                sb.AppendLine(string.Format("{0} Generated navigation properties.", comment));
                foreach (var constraint in @class.Aggregations.Union(@class.Associations).Union(@class.Compositions))
                {
                    // The accessor and parameter names come from constraint.Name. The field comes
                    // from DetermineNavPropertyName, so for a to-many multiplicity it is the
                    // pluralised, camel-cased name.
                    sb.AppendLine(string.Format("{0} {1} get{2}() {{ return this.{3}{4}}}", accessibility ?? string.Empty, LanguageProperties.GenerateNavPropertyDataType(constraint), constraint.Name, DetermineNavPropertyName(constraint).ToCamelCase(), GenerateLineEnd()));
                    sb.AppendLine(string.Format("{0} void set{1}({2} {3}) {{ this.{4} = {5}{6}}}", accessibility ?? string.Empty, constraint.Name, LanguageProperties.GenerateNavPropertyDataType(constraint), constraint.Name, DetermineNavPropertyName(constraint).ToCamelCase(), constraint.Name, GenerateLineEnd()));
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Generates the constructor.
        /// </summary>
        /// <param name="class">The class.</param>
        private string GenerateConstructor(Class @class)
        {
            string accessibility;
            LanguageProperties.Accessibilities.TryGetValue(Enums.Accessibility.Public, out accessibility);

            // A class with no aggregations gets an empty parameterless constructor on a single
            // line.
            if (@class.Aggregations.Count == 0)
            {
                return string.Format("{0} {1}() {2}{3}", accessibility ?? string.Empty, @class.Name, GenerateStartBlock(), GenerateEndBlock());
            }

            var sb = new StringBuilder();

            sb.AppendLine(string.Format("{0} {1}(", accessibility ?? string.Empty, @class.Name));

            foreach (var aggregation in @class.Aggregations)
            {
                sb.Append(string.Format("{0} {1},", LanguageProperties.GenerateNavPropertyDataType(aggregation), DetermineNavPropertyName(aggregation).ToCamelCase()));
            }

            // The Count check guarantees at least one "Type name," entry, so this trims the final
            // trailing comma.
            sb.Remove(sb.Length - 1, 1);
            sb.Append(string.Format(") \n {0}", GenerateStartBlock()));
            sb.Append(GenerateConstructorInitializations(@class.Aggregations).InsertTabsAtStartOfEachLine());

            sb.AppendLine(GenerateEndBlock());

            return sb.ToString();
        }

        /// <summary>
        /// The left side of each assignment is the camel-cased field name that GenerateFields
        /// declares, and the right side is the constructor parameter with the same name.
        /// </summary>
        private string GenerateConstructorInitializations(ICollection<ForeignKeyConstraint> aggregations)
        {
            var sb = new StringBuilder();

            foreach (var aggregation in aggregations)
            {
                sb.AppendLine(string.Format("this.{0} = {1}{2}", DetermineNavPropertyName(aggregation).ToCamelCase(),
                            DetermineNavPropertyName(aggregation).ToCamelCase(), GenerateLineEnd()));
            }

            return sb.ToString();
        }
    }
}
