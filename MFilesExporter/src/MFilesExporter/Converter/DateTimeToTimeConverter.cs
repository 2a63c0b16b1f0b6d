/*
 * Formats a nullable DateTime as short date and time text for display, returning empty text for
 * null and throwing for other types or non-string targets.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace MFilesExporter.Converter
{
	internal class DateTimeToTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast gives null both for a null value and for any non-DateTime value, so the
            // branch below tests value itself to tell the two apart.
            var dateTimeValue = value as DateTime?;

            string dateString;

            if (dateTimeValue != null)
            {
                if (targetType == typeof(System.String))
                {
                    dateString = dateTimeValue.Value.ToString("g");
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(targetType));
                }
            }
            else if (value == null)
            {
                // Null becomes empty text before any check of targetType, so this path never
                // throws.
                dateString = ("");
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            return dateString;
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
