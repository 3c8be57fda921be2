/*
 * Picks a border brush from a boolean. True yields a new black brush, and false yields the
 * parameter when it is a SolidColorBrush, else transparent. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
namespace UmlDiagramDesigner.Helpers.Convertors
{
    public class BooleanToBlackBorderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-boolean value throws on this unboxing.
            var isSelected = (bool) value;
            var parameterBrush = parameter as SolidColorBrush;
            return isSelected ? new SolidColorBrush(Colors.Black) : parameterBrush ?? new SolidColorBrush(Colors.Transparent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
