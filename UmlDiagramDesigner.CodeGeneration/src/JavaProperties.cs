/*
 * Supplies the Java spellings that code generation looks up: type names for database column types,
 * syntax tokens such as package, import and extends, access modifiers, and navigation property
 * types. Each table is created the first time it is read and stored in its backing field. Later
 * reads return it unchanged, so a caller's edits to a table stay in effect for this instance.
 */
using System;
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration
{
    public class JavaProperties : IOopLanguageProperties
    {
        private Dictionary<DbDataType, string> _dataTypes;
        private Dictionary<LanguageFeature, string> _features;
        private Dictionary<Accessibility, string> _accessibilities;

        /// <summary>
        /// EscapeCharacter has no entry here, so looking it up throws KeyNotFoundException.
        /// </summary>
        public Dictionary<LanguageFeature, string> Features => _features ?? (_features = new Dictionary<LanguageFeature, string>()
        {
            { LanguageFeature.Comment, "//" },
            {LanguageFeature.BlockEnd, "}"},
            { LanguageFeature.BlockStart, "{"},
            {LanguageFeature.EndLineCharacter, ";"},
            {LanguageFeature.Inheritance, "extends"},
            {LanguageFeature.Namespace, "package"},
            {LanguageFeature.NamespaceImport, "import"}
        });

        public Dictionary<Accessibility, string> Accessibilities => _accessibilities ?? (_accessibilities = new Dictionary<Accessibility, string>()
        {
            {Accessibility.Public, "public"},
            {Accessibility.Private, "private"},
            {Accessibility.Protected, "protected"}
        });


        /// <summary>
        /// Char and Varchar both become String, and every other entry has its own name. Looking up
        /// a type with no entry through the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<DbDataType, string> DataTypes => _dataTypes ?? (_dataTypes = new Dictionary<DbDataType, string>()
        {
            {DbDataType.Long, "BigInteger"},
            {DbDataType.Binary, "byte[]"},
            {DbDataType.Boolean, "boolean"},
            {DbDataType.Char, "String"},
            {DbDataType.DateTime, "Calendar"},
            {DbDataType.Double, "double"},
            {DbDataType.Float, "float"},
            {DbDataType.Integer, "int"},
            {DbDataType.Short, "short"},
            {DbDataType.Time, "Time"},
            {DbDataType.Timestamp, "Timestamp"},
            {DbDataType.Varchar, "String"}
        });

        /// <summary>
        /// Single-valued multiplicities give the referenced class name and many-valued ones give an
        /// ArrayList of it. For a OneToMany target named Order the result is
        /// "ArrayList&lt;Order&gt;". Other values throw ArgumentOutOfRangeException naming
        /// "multiplicity".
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
                    return string.Format("ArrayList<{0}>", navigationProperty.References.PartOf.Name);
                case MultiplicityType.OneToMany:
                    return string.Format("ArrayList<{0}>", navigationProperty.References.PartOf.Name);
                default:
                    throw new ArgumentOutOfRangeException("multiplicity");
            }
        }
    }
}
