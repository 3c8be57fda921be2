using System;

namespace UmlDiagramDesigner.Models.Attributes
{
    /// <summary>
    /// Indicates that a class does not support multiplicitys
    /// </summary>
    public class MultiplicityNotSupportedAttribute : Attribute
    {
    }
}
