using System;
using UmlDiagramDesigner.Annotations;
using UmlDiagramDesigner.Core.Enums;

namespace UmlDiagramDesigner.Models.Attributes
{
    /// <summary>
    /// Indicates that a class requires a given constraint.
    /// </summary>
    /// <seealso cref="System.Attribute" />
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    // ReSharper disable once InconsistentNaming
    public class RequiresConstraintAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequiresConstraintAttribute" /> class.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        public RequiresConstraintAttribute([NotNull] SqlConstraint constraint)
        {
            // NotNull is only an annotation for code analysis, and the value is stored as given.
            // Inherited is false, so subclasses must declare their own constraint.
            Constraint = constraint;
        }

        /// <summary>
        /// Gets the required constraint.
        /// </summary>
        /// <value>The constraint.</value>
        public SqlConstraint Constraint { get; private set; }
    }
}
