/*
 * Lists database column data types, from character and numeric kinds to time and binary values.
 */
namespace UmlDiagramDesigner.Core.Enums
{
    public enum DbDataType
    {
        Char,
        Varchar,
        Boolean,
        Integer,
        Short,
        Long,
        Double,
        Float,
        DateTime,
        Time,
        Timestamp,
        Binary
    }
}
