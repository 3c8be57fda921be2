/*
 * Supplies the SQL Server dialect for table generation: column type names, comment and
 * identifier-quote tokens, trigger timing clauses, constraint keywords chosen by type, and a
 * reserved-word set. Every table is built lazily on first access and cached in a field. All
 * callers of one instance therefore share the same collections and can alter them.
 */
using System;
using System.Collections.Generic;
using UmlDiagramDesigner.CodeGeneration.Contracts;
using UmlDiagramDesigner.CodeGeneration.Enums;
using UmlDiagramDesigner.Core.Enums;
using UmlDiagramDesigner.Data;

namespace UmlDiagramDesigner.CodeGeneration
{
    public class MsSqlProperties : ISqlProperties
    {
        private Dictionary<DbDataType, string> _dataTypes;
        private Dictionary<LanguageFeature, string> _features;
        private HashSet<string> _keywords;
        private Dictionary<TriggerEvent, string> _triggerEvents;

        /// <summary>
        /// Only the comment and escape tokens exist here. Block, namespace and other syntax keys
        /// are absent and throw KeyNotFoundException when looked up.
        /// </summary>
        public Dictionary<LanguageFeature, string> Features => _features ?? (_features = new Dictionary<LanguageFeature, string>()
        {
            {LanguageFeature.Comment, "--"},
            {LanguageFeature.EscapeCharacter, "\""}
        });

        /// <summary>
        /// Character types map to unbounded nvarchar or varchar columns, and Binary maps to a
        /// binary column of fixed size.
        /// </summary>
        public Dictionary<DbDataType, string> DataTypes => _dataTypes ?? (_dataTypes = new Dictionary<DbDataType, string>()

        {
            {DbDataType.Long, "bigint"},
            {DbDataType.Binary, "binary(1000)"},
            {DbDataType.Boolean, "bit"},
            {DbDataType.Char, "nvarchar(max)"},
            {DbDataType.DateTime, "datetime2"},
            {DbDataType.Double, "real"},
            {DbDataType.Float, "float"},
            {DbDataType.Integer, "int"},
            {DbDataType.Short, "smallint"},
            {DbDataType.Time, "time"},
            {DbDataType.Timestamp, "timestamp"},
            {DbDataType.Varchar, "varchar(max)"}
        });



        /// <summary>
        /// Each "Each" variant maps to the same clause as its plain counterpart, so both produce
        /// identical trigger text in this dialect.
        /// </summary>
        public Dictionary<TriggerEvent, string> TriggerEvents => _triggerEvents ?? (_triggerEvents = new Dictionary<TriggerEvent, string>()
        {
            {TriggerEvent.DeleteAfter, "AFTER DELETE"},
            {TriggerEvent.InsertAfter, "AFTER INSERT"},
            {TriggerEvent.UpdateAfter, "AFTER UPDATE"},
            {TriggerEvent.DeleteAfterEach, "AFTER DELETE"},
            {TriggerEvent.InsertAfterEach, "AFTER INSERT"},
            {TriggerEvent.UpdateAfterEach, "AFTER UPDATE"}
        });

        private Dictionary<Type, string> _constraints;

        /// <summary>
        /// Lookup uses the exact generic type, and the table is built on the first call. Any
        /// Constraint type not listed, including a subclass of a listed one, throws
        /// KeyNotFoundException.
        /// </summary>
        public string Constraints<TConstraint>() where TConstraint : Constraint
        {
            if (_constraints == null)
            {
                _constraints = new Dictionary<Type, string>()
                {
                    { typeof(NotNullConstraint), "NOT NULL"},
                    { typeof(NullableConstraint), "NULLABLE" },
                    { typeof(UniqueConstraint), "UNIQUE"}
                };
            }
            return _constraints[typeof(TConstraint)];
        }

        /// <summary>
        /// The set is filled once and then reused. It uses the default case-sensitive string
        /// comparison, so a word matches only in the upper case it is stored in.
        /// </summary>
        public HashSet<string> Keywords
        {
            get
            {
                if (_keywords != null)
                {
                    return _keywords;
                }

                _keywords = new HashSet<string>();
                // UnionWith drops duplicates, so a word listed twice would be stored once.
                _keywords.UnionWith(new []
                {

                    "ADD",
                    "EXTERNAL",
                    "PROCEDURE",
                    "ALL",
                    "FETCH",
                    "PUBLIC",
                    "ALTER",
                    "FILE",
                    "RAISERROR",
                    "AND",
                    "FILLFACTOR",
                    "READ",
                    "ANY",
                    "FOR",
                    "READTEXT",
                    "AS",
                    "FOREIGN",
                    "RECONFIGURE",
                    "ASC",
                    "FREETEXT",
                    "REFERENCES",
                    "AUTHORIZATION",
                    "FREETEXTTABLE",
                    "REPLICATION",
                    "BACKUP",
                    "FROM",
                    "RESTORE",
                    "BEGIN",
                    "FULL",
                    "RESTRICT",
                    "BETWEEN",
                    "FUNCTION",
                    "RETURN",
                    "KEY",
                    "ORDER",
                    "BY",
                    "KILL",
                    "CONVERT",
                    "SELECT",
                    "ELSE",
                    "PRINT"
                });
                return _keywords;
            }
        }
    }
}
