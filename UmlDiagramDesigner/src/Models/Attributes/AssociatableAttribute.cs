using System;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Attributes
{
    /// <summary>
    /// Indicates which associations a class supports.
    /// </summary>
    /// <seealso cref="System.Attribute" />
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    // ReSharper disable once InconsistentNaming
    public class AssociatableAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the supported associations.
        /// </summary>
        /// <value>
        /// The supported associations.
        /// </value>
        public UmlAssociation SupportedAssocation { get; set; }
    }
}
