/*
 * Turns a ConnectionMode into its enum name for one-way WPF binding display; any other input
 * throws, and converting back is not supported.
 */
using MFilesApi.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace MFilesExporter.Converter
{
	public class ConnectionModeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string output;
			// A null or any other boxed type goes to the exception, so the binding source must be
			// a ConnectionMode.
			if(value is ConnectionMode)
			{
				var connectionMode = (ConnectionMode)value;
				output = connectionMode.ToString();
			}
            else
            {
                throw new ArgumentException("Parameter has an unexpected Type", "value");
            }

			return output;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
