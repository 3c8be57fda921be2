/*
 * Declares the token table and column-type table that every target language provides, whether
 * object-oriented or SQL.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.Contracts
{
    public interface ILanguageProperties
    {
        Dictionary<LanguageFeature, string> Features { get; }
        Dictionary<DbDataType, string> DataTypes { get; }
    }
}
