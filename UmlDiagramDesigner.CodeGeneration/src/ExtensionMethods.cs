/*
 * String helpers for emitted code: indenting blocks of text and forming Pascal-case, camel-case
 * and plural identifiers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace UmlDiagramDesigner.CodeGeneration
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Lines are rejoined with Environment.NewLine, so the result always ends with a newline.
        /// With tabCount 2, "a\nb" becomes "\t\ta", newline, "\t\tb", newline. A tabCount of zero
        /// or less adds no tabs.
        /// </summary>
        public static string InsertTabsAtStartOfEachLine(this string input, int tabCount = 1)
        {
            using (StringReader reader = new StringReader(input))
            {
                string line;
                StringBuilder builder = new StringBuilder();
                while ((line = reader.ReadLine()) != null)
                {
                    for (int i = 0; i < tabCount; i++)
                    {
                        line = line.Insert(0, "\t");
                    }
                    builder.AppendLine(line);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Casing follows the current thread culture. "order line item" becomes "Order Line Item",
        /// and splitting on whitespace then gives "OrderLineItem".
        /// </summary>
        public static string ToPascalCase(this string input)
        {
            var textInfo = Thread.CurrentThread.CurrentCulture.TextInfo;
            input = textInfo.ToTitleCase(input);
            var parts = input.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
            return string.Join(string.Empty, parts);
        }

        public static string ToCamelCase(this string input)
        {
            input = input.ToPascalCase();
            // Empty or whitespace-only input leaves an empty string here, and Substring then
            // throws ArgumentOutOfRangeException.
            return input.Substring(0, 1).ToLower() + input.Substring(1);
        }

        public static string Pluralize(this string input)
        {
            // The trailing-s check is case-sensitive: "Address" becomes "Addresses" and "Order"
            // becomes "Orders".
            return string.Format(input.EndsWith("s") ? "{0}es" : "{0}s", input);
        }
    }
}
