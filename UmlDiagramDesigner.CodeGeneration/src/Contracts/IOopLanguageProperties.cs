/*
 * Adds access-modifier spellings to the shared language tables, plus the rule that turns a foreign
 * key into a navigation property's declared type.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.Contracts
{
    public interface IOopLanguageProperties: ILanguageProperties
    {
        Dictionary<Accessibility, string> Accessibilities { get; }
        string GenerateNavPropertyDataType(ForeignKeyConstraint navigationProperty);
    }
}
