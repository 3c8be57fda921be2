/*
 * Checks a bound value as an attribute name, returning a failed ValidationResult with a message
 * for empty input or for any character outside ASCII letters, digits and underscore, and
 * ValidResult otherwise.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace UmlDiagramDesigner.Models.DiagramValidation
{
    /// <summary>
    /// WPF binding rule; null is treated as empty, and any other value is checked through ToString.
    /// </summary>
    public class AttributeNameValidationRule : ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string attributeName = (value ?? string.Empty).ToString();

            // The empty check comes first because the pattern's + would also reject an empty
            // string, but with a less fitting message.
            if (string.IsNullOrEmpty(attributeName))
                return new System.Windows.Controls.ValidationResult(false, "Value cannot be empty.");
            else if (!Regex.IsMatch(attributeName, @"^[a-zA-Z0-9_]+$"))
            {
                return new System.Windows.Controls.ValidationResult(false, "Value cannot contain special characters or whitespaces.");
            }   

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
