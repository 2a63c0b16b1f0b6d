/*
 * Formats a DateTime as short date plus short time text for one-way binding to string targets.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MFilesExporter.Converter
{
    class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(System.String))
            {
                // The "g" pattern uses the thread's current culture; a null value or a
                // non-DateTime value fails this cast and throws.
                return ((DateTime)value).ToString("g");
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
