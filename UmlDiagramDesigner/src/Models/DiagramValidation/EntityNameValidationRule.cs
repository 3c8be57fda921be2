/*
 * Checks a bound entity name for WPF binding, giving a failed result with a message for empty
 * input or a disallowed character, and ValidResult when the name passes.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace UmlDiagramDesigner.Models.DiagramValidation
{
    /// <summary>
    /// Same rule as AttributeNameValidationRule; null counts as empty, and only ASCII letters,
    /// digits and underscore pass.
    /// </summary>
    public class EntityNameValidationRule : ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string entityName = (value ?? string.Empty).ToString();

            if (string.IsNullOrEmpty(entityName))
                return new System.Windows.Controls.ValidationResult(false, "Value cannot be empty.");
            else if (!Regex.IsMatch(entityName, @"^[a-zA-Z0-9_]+$"))
            {
                // For example, "Order Item" fails here because of the space, while "Order_Item2"
                // passes.
                return new System.Windows.Controls.ValidationResult(false, "Value cannot contain special characters or whitespaces.");
            }   

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
