using System;
using System.Globalization;
using System.Windows.Data;
using UmlDiagramDesigner.Core.Enums;
namespace UmlDiagramDesigner.Helpers.Convertors
{
    public class MultiplicityToStringConverter : IValueConverter
    {
        /// <summary>
        /// Gives a multiplicity's UML text, such as "0..*", as the relationship dialog's preview shows it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((MultiplicityType) value).GetString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
