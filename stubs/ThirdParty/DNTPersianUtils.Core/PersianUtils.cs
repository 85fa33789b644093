// Stand-in for DNTPersianUtils.Core: HumanReadableInteger.NumberToText (a number in Persian words), and the Iranian
// Sheba (IBAN, ISO 7064 mod 97) and Shetab card number (Luhn) checks. Only the members the app calls.
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace DNTPersianUtils.Core
{
    public enum Language { Persian }

    public static class HumanReadableInteger
    {
        static readonly string[] Ones = { "", "یک", "دو", "سه", "چهار", "پنج", "شش", "هفت", "هشت", "نه" };
        static readonly string[] Teens = { "ده", "یازده", "دوازده", "سیزده", "چهارده", "پانزده", "شانزده", "هفده", "هجده", "نوزده" };
        static readonly string[] Tens = { "", "", "بیست", "سی", "چهل", "پنجاه", "شصت", "هفتاد", "هشتاد", "نود" };
        static readonly string[] Hundreds = { "", "صد", "دویست", "سیصد", "چهارصد", "پانصد", "ششصد", "هفتصد", "هشتصد", "نهصد" };
        static readonly string[] Scales = { "", "هزار", "میلیون", "میلیارد", "تریلیون", "کوادریلیون", "کوینتیلیون" };

        /// <summary>The number in words, e.g. 1250000 -> "یک میلیون و دویست و پنجاه هزار".</summary>
        public static string NumberToText(this long number, Language language)
        {
            if (number == 0)
                return "صفر";
            // long.MinValue has no positive long, so the magnitude is taken as an unsigned value.
            var magnitude = number < 0 ? (ulong)(-(number + 1)) + 1 : (ulong)number;
            var groups = new List<string>();
            for (var scale = 0; magnitude > 0; scale++, magnitude /= 1000)
            {
                var group = (int)(magnitude % 1000);
                if (group != 0)
                    groups.Insert(0, scale == 0 ? UnderThousand(group) : UnderThousand(group) + " " + Scales[scale]);
            }
            var text = string.Join(" و ", groups);
            return number < 0 ? "منفی " + text : text;
        }

        static string UnderThousand(int n)
        {
            var parts = new List<string>();
            if (n >= 100)
                parts.Add(Hundreds[n / 100]);
            n %= 100;
            if (n >= 10 && n < 20)
                parts.Add(Teens[n - 10]);
            else
            {
                if (n >= 20)
                    parts.Add(Tens[n / 10]);
                if (n % 10 != 0)
                    parts.Add(Ones[n % 10]);
            }
            return string.Join(" و ", parts);
        }
    }

    public static class IranCodesUtils
    {
        /// <summary>"IR" and 24 digits (any letter case, spaces ignored) whose ISO 7064 mod-97 check gives 1.</summary>
        public static bool IsValidIranShebaNumber(this string shebaNumber)
        {
            if (string.IsNullOrWhiteSpace(shebaNumber))
                return false;
            var sheba = shebaNumber.Replace(" ", "").ToUpperInvariant();
            if (sheba.Length != 26 || !sheba.StartsWith("IR") || !sheba.Skip(2).All(c => c >= '0' && c <= '9'))
                return false;
            // Country code and check digits go to the end; the letters I and R become 18 and 27.
            var rearranged = sheba.Substring(4) + "1827" + sheba.Substring(2, 2);
            return BigInteger.Parse(rearranged) % 97 == 1;
        }

        /// <summary>16 digits passing the Luhn check.</summary>
        public static bool IsValidIranShetabNumber(this string creditCardNumber)
        {
            if (string.IsNullOrWhiteSpace(creditCardNumber))
                return false;
            var digits = creditCardNumber.Replace(" ", "").Replace("-", "");
            if (digits.Length != 16 || !digits.All(c => c >= '0' && c <= '9'))
                return false;
            var sum = 0;
            for (var i = 0; i < 16; i++)
            {
                var d = digits[i] - '0';
                if (i % 2 == 0)
                {
                    d *= 2;
                    if (d > 9)
                        d -= 9;
                }
                sum += d;
            }
            return sum % 10 == 0;
        }
    }
}
