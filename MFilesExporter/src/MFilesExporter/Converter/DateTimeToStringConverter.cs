/*
 * Formats a DateTime as text for WPF bindings in one direction only. Null becomes an empty string,
 * while any other non-date value, or any target type other than string, throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MFilesExporter.Converter
{
    internal class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not DateTime dt)
                switch (value)
                {
                    case null:
                        return "";

                    default:
                        throw new ArgumentOutOfRangeException("value");
                }

            // The "G" format uses the thread's current culture, not the culture argument, giving
            // its short date plus long time pattern.
            return targetType switch
            {
                Type t when t == typeof(string) => dt.ToString("G"),
                _ => throw new ArgumentOutOfRangeException("targetType"),
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text cannot be turned back into a date, so bindings using this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }
}
