using System.Text;

namespace SolvoVia
{
    public static class StringExtension
    {
        /// <summary>
        /// Turns Persian (۰-۹) and Arabic (٠-٩) digits into 0-9 and leaves every other character
        /// as it is. Null stays null.
        /// </summary>
        public static string ConvertDigitChar(this string text)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c >= '\u06F0' && c <= '\u06F9')
                    sb.Append((char)('0' + (c - '\u06F0')));
                else if (c >= '\u0660' && c <= '\u0669')
                    sb.Append((char)('0' + (c - '\u0660')));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The same digit conversion, under the name the card and transfer pages call it by.
        /// </summary>
        public static string ToEnglishNumber(this string text)
        {
            return text.ConvertDigitChar();
        }

        /// <summary>
        /// The same digit conversion, under the name the Sheba page calls it by.
        /// </summary>
        public static string GetEnglishWordOfPersianWords(this string text)
        {
            return text.ConvertDigitChar();
        }
    }
}
