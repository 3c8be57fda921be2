using System;

namespace UmlDiagramDesigner.Core.Enums
{
    /// <summary>
    /// Column constraint kinds.
    /// </summary>
    [Flags]
    public enum SqlConstraint
    {
        PrimaryKey,
        ForeignKey,
        NotNull,
        Unique,
        Check,
        Default
    }
}
