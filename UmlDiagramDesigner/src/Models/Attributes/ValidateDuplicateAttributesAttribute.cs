using System;

namespace UmlDiagramDesigner.Models.Attributes
{
    /// <summary>
    /// Indicates that the attributes of a given type should be validated for duplicate entries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ValidateDuplicateAttributesAttribute : Attribute
    {
    }
}
