using System;
using System.Globalization;
using System.Windows.Data;

namespace LANVETEC.Helpers.Convertors
{
    /// <summary>
    /// Turns a size into that share of it: the value times the parameter (0.7 is 70 %).
    /// </summary>
    public class PercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
