using System.Text.RegularExpressions;
using SolvoVia.Helper;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The sign-up form. The page validates each field when it loses focus.
    /// </summary>
    public class Galridex_SignUpPageViewModel
    {
        public ValidatableObject<string> MobileNumber { get; } = new ValidatableObject<string>(CheckMobileNumber);
        public ValidatableObject<string> NationalCode { get; } = new ValidatableObject<string>(CheckNationalCode);

        /// <summary>
        /// An Iranian mobile number: 09 and nine more digits (Persian digits count as digits).
        /// </summary>
        private static string CheckMobileNumber(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return "شماره موبایل را وارد نمایید";
            if (!Regex.IsMatch(value.ConvertDigitChar().Trim(), "^09[0-9]{9}$"))
                return "شماره موبایل صحیح نمی باشد";
            return null;
        }

        /// <summary>
        /// Ten digits whose last one is the check digit: with s = d1*10 + d2*9 + ... + d9*2 and
        /// r = s % 11, the check digit is r when r is below 2, else 11 - r.
        /// </summary>
        private static string CheckNationalCode(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return "کد ملی را وارد نمایید";
            if (!Regex.IsMatch(value, "^[0-9]{10}$"))
                return "کد ملی باید ۱۰ رقم باشد";
            int sum = 0;
            for (int i = 0; i < 9; i++)
            {
                sum += (value[i] - '0') * (10 - i);
            }
            int r = sum % 11;
            int check = value[9] - '0';
            if (check != (r < 2 ? r : 11 - r))
                return "کد ملی صحیح نمی باشد";
            return null;
        }
    }
}
