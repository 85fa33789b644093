/*
 * Picks a border colour from a bool, looking it up in the app resources on every call so that the
 * current resource value is used.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SolvoVia.Converters
{
    /// <summary>
    /// Colour of an entry's border from its focus (the pages pass parameter "3"): PrimaryColor
    /// while focused, Gray-300 otherwise.
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value counts as unfocused, and the parameter is never read.
            return value is bool b && b ? ResourceColor("PrimaryColor", Color.Blue) : ResourceColor("Gray-300", Color.LightGray);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static Color ResourceColor(string key, Color fallback)
        {
            // With no running Application, or with a non-Color value under the key, the built-in
            // fallback is returned.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object color) && color is Color)
            {
                return (Color)color;
            }
            return fallback;
        }
    }
}
