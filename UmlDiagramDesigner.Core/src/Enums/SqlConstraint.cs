/*
 * Column constraint kinds as bit flags, so one value can combine several.
 */
using System;

namespace UmlDiagramDesigner.Core.Enums
{
    /// <summary>
    /// Column constraint kinds.
    /// </summary>
    [Flags]
    public enum SqlConstraint
    {
        /// <summary>
        /// Each member is a distinct power of two, so PrimaryKey | NotNull gives 5.
        /// </summary>
        PrimaryKey = 1,
        ForeignKey = 2,
        NotNull = 4,
        Unique = 8,
        Check = 16,
        Default = 32
    }
}
