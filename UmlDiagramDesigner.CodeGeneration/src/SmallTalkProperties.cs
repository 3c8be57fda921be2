/*
 * Gives Smalltalk only a comment token. Its other tables are empty, and its navigation type is
 * always an empty string.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration
{
    public class SmallTalkProperties : IOopLanguageProperties
    {
        private Dictionary<LanguageFeature, string> _features;

        public Dictionary<LanguageFeature, string> Features
        {
            get
            {
                // Unlike the two properties below, this table is cached after the first read.
                return _features ?? (_features = new Dictionary<LanguageFeature, string>()
                {
                    {LanguageFeature.Comment, "\""}
                });
            }
        }

        /// <summary>
        /// Both properties build a new empty dictionary on every read. Changes made through them
        /// are not kept, and any indexed lookup throws KeyNotFoundException.
        /// </summary>
        public Dictionary<Accessibility, string> Accessibilities => new Dictionary<Accessibility, string>() {};

        public Dictionary<DbDataType, string> DataTypes => new Dictionary<DbDataType, string>() {};

        public string GenerateNavPropertyDataType(ForeignKeyConstraint navigationProperty)
        {
            return string.Empty;
        }

    }
}
