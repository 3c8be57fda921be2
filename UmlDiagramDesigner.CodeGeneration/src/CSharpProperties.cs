/*
 * Supplies the C# spellings that code generation looks up: type names for database column types,
 * syntax tokens, access modifiers, and the declared type of navigation properties. Each table is
 * built the first time its property is read and is stored in a backing field. Later reads return
 * that same dictionary, so edits a caller makes to it stay in effect for this instance.
 */
using System;
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration
{
    public class CSharpProperties : IOopLanguageProperties
    {
        private Dictionary<DbDataType, string> _dataTypes;
        private Dictionary<LanguageFeature, string> _features;
        private Dictionary<Accessibility, string> _accessibilities;

        /// <summary>
        /// Binary, Boolean and Short all map to the same name here. Looking up a type with no entry
        /// through the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<DbDataType, string> DataTypes => _dataTypes ?? (_dataTypes = new Dictionary<DbDataType, string>()
        {
            {DbDataType.Long, "long"},
            {DbDataType.Binary, "Int16"},
            {DbDataType.Boolean, "Int16"},
            {DbDataType.Char, "string"},
            {DbDataType.DateTime, "DateTime"},
            {DbDataType.Double, "decimal"},
            {DbDataType.Float, "float"},
            {DbDataType.Integer, "int"},
            {DbDataType.Short, "Int16"},
            {DbDataType.Time, "TimeSpan"},
            {DbDataType.Timestamp, "object"},
            {DbDataType.Varchar, "string"}
        });


        /// <summary>
        /// Single-valued multiplicities yield the referenced class name, and many-valued ones wrap
        /// it in a collection type. For a ZeroToMany target class named Order the result is
        /// "ICollection&lt;Order&gt;". Any other multiplicity value throws
        /// ArgumentOutOfRangeException naming "multiplicity".
        /// </summary>
        public string GenerateNavPropertyDataType(ForeignKeyConstraint navigationProperty)
        {
            switch (navigationProperty.TargetMultiplicity)
            {

                case MultiplicityType.ZeroToOne:
                    return navigationProperty.References.PartOf.Name;
                case MultiplicityType.One:
                    return navigationProperty.References.PartOf.Name;
                case MultiplicityType.ZeroToMany:
                    return string.Format("ICollection<{0}>", navigationProperty.References.PartOf.Name);
                case MultiplicityType.OneToMany:
                    return string.Format("ICollection<{0}>", navigationProperty.References.PartOf.Name);
                default:
                    throw new ArgumentOutOfRangeException("multiplicity");
            }

        }

        /// <summary>
        /// EscapeCharacter has no entry in this table, so looking it up throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<LanguageFeature, string> Features => _features ?? (_features = new Dictionary<LanguageFeature, string>()
        {
            {LanguageFeature.BlockEnd, "}"},
            {LanguageFeature.BlockStart, "{"},
            {LanguageFeature.Comment, "//"},
            {LanguageFeature.EndLineCharacter, ";"},
            {LanguageFeature.Namespace, "namespace"},
            {LanguageFeature.NamespaceImport, "using"},
            {LanguageFeature.Inheritance, ":"}
        });

        /// <summary>
        /// Only these three levels exist in the Accessibility enum, so every value has an entry.
        /// </summary>
        public Dictionary<Accessibility, string> Accessibilities => _accessibilities ?? (_accessibilities = new Dictionary<Accessibility, string>()
        {
            {Accessibility.Private, "private"},
            {Accessibility.Public, "public"},
            {Accessibility.Protected, "protected"}
        });
    }
}
