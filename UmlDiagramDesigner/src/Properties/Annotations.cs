using System;

namespace UmlDiagramDesigner.Annotations
{
    /// <summary>
    /// Marks a value that must not be null; read by code analysis only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Method | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
