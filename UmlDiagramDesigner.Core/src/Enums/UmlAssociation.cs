/*
 * Lists the kinds of UML relationship between diagram elements, declared as a flags enum.
 */
using System;

namespace UmlDiagramDesigner.Core.Enums
{
    [Flags]
    public enum UmlAssociation
    {
        Association,
        Inheritance,
        Aggregation,
        Composition,
        Dependency
    }
}
