/*
 * Contract for turning a set of classes into table definition text, using a settable SQL dialect.
 */
using System.Collections.Generic;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration.Contracts
{
    public interface ISqlTableGenerator
    {
        ISqlProperties SqlProperties { get; set; }
        string GenerateTables(IEnumerable<Class> classes);
    }
}
