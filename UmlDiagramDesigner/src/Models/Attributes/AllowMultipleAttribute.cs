using System;

namespace UmlDiagramDesigner.Models.Attributes
{
    /// <summary>
    /// Indicates whether multiple values are allowed for an property or not
    /// </summary>
    public class AllowMultipleAttribute : Attribute
    {
    }
}
