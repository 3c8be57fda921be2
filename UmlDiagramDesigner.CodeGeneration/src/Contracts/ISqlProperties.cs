/*
 * Adds SQL-specific data to the shared tables: reserved words, trigger event clauses, and the
 * keyword text for a constraint type chosen by its generic argument.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.Contracts
{
    public interface ISqlProperties : ILanguageProperties
    {
        HashSet<string> Keywords { get; }
        Dictionary<TriggerEvent, string> TriggerEvents { get; }
        string Constraints<TConstraint>() where TConstraint: Constraint;
    }
}
