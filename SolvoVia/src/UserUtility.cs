/*
 * Groups static helpers: a fixed map from FavoriteType to Guid, a lazily cached bank-image list
 * read from an embedded JSON resource, CheckSheba's mod-97 test, Base64 and hash encoders, and
 * random digit generators. GenerateToken and RNDGenerator both draw from SecureNext, which uses a
 * cryptographic source with rejection sampling.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;

using Newtonsoft.Json;
using System.IO;
using System.Text.RegularExpressions;
using SolvoVia.Helper;

namespace SolvoVia
{
    public class UserUtility
    {
        public enum FavoriteType
        {
            Hesab,	
            Card,
            Sheba
        }

        public static Dictionary<FavoriteType, Guid> FavoriteTypes = new Dictionary<FavoriteType, Guid>
        {
            {FavoriteType.Card, Guid.Parse("4922029A-F129-457A-A6C1-F05CE3EE5FCE") },
            {FavoriteType.Hesab, Guid.Parse("5BB1FA6A-0570-47ED-B9CB-DE0516C55450") },
            {FavoriteType.Sheba, Guid.Parse("C36BBE19-D755-40E1-8EB8-0A48D9D199B9") }

        };

        /// <summary>
        /// Loads "&lt;assembly name&gt;.Resources.BankIcon.json" on the first read and caches the
        /// result in _bankImages. A missing resource yields a null stream, and the StreamReader
        /// constructor then throws.
        /// </summary>
        public static List<BankImage> bankImages
        {
            get
            {
                if (_bankImages == null)
                {
                    var assm = typeof(UserUtility).Assembly;
                    var json = new StreamReader(assm.GetManifestResourceStream(assm.GetName().Name + ".Resources.BankIcon.json")).ReadToEnd();
                    _bankImages = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BankImage>>(json);
                }
                return _bankImages;
            }
        }
        private static List<BankImage> _bankImages = null;


        public static bool CheckSheba(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }

            //1-Remove Spaces and conver to lower
            input = input.Replace(" ", "").ToLower();

            //2-Check Input Pattern
            if (!Regex.IsMatch(input,
                "^[a-zA-Z]{2}\\d{2} ?\\d{4} ?\\d{4} ?\\d{4} ?\\d{4} ?[\\d]{0,2}",
                RegexOptions.Compiled))
            {
                return false;
            }

            //3-Min Length
            if (input.Length < 26)
            {
                // The regex has no end anchor and matches on 20 characters, so this check raises
                // the minimum length to 26.
                return false;
            }
            
            //4-Convert alphabet to number
            input = input.ToLower();
            // For "ir" plus 24 digits, the leading "ir" and two digits move to the end as "1827"
            // and those two digits. That gives a 28-digit number, which still fits in decimal, and
            // the input passes when this number mod 97 is 1.
            string firstFourChar = input.Substring(0, 4);
            // Only i and r become digits; any other letter left in the string makes
            // Convert.ToDecimal throw FormatException.
            string firstFourReplacedChar = firstFourChar.ToLower().Replace("i", "18").Replace("r", "27");

            //5-MOD
            if (Convert.ToDecimal(input.Replace(firstFourChar, "") + firstFourReplacedChar) % 97 == 1)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// For example, "ab" gives "YWI=".
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
        /// <summary>
        /// Hashes twice: the lowercase hex SHA-256 of plainText has salt appended and is hashed
        /// again, giving 64 lowercase hex characters.
        /// </summary>
        public static string GenerateHashWithSalt(string plainText, string salt)
        {
            return GenerateHash(GenerateHash(plainText) + salt);
        }

        public static string GenerateHash(string plainText)
        {
            SHA256 sha256 = System.Security.Cryptography.SHA256.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            return BitConverter.ToString(sha256.ComputeHash(bytes)).Replace("-", String.Empty).ToLower();
        }
        public static string GenerateMD5(string plainText)
        {

            System.Security.Cryptography.MD5 md5hash = System.Security.Cryptography.MD5.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            return BitConverter.ToString(md5hash.ComputeHash(bytes)).Replace("-", String.Empty).ToLower();
        }
        /// <summary>
        /// Each SecureNext(0, 9) draw is 0 through 8 because maxValue is exclusive, so the token is
        /// always six characters.
        /// </summary>
        public static string GenerateToken()
        {
            return SecureNext(0, 9).ToString() +
                   SecureNext(0, 9).ToString() +
                   SecureNext(0, 9).ToString() +
                   SecureNext(0, 9).ToString() +
                   SecureNext(0, 9).ToString() +
                    SecureNext(0, 9).ToString();
        }


        /// <summary>
        /// The result falls in 10000000 to 99999998, so it always has eight digits.
        /// </summary>
        public static string RNDGenerator(int length)
        {
            int intCasted = SecureNext(10000000, 99999999);
            return intCasted.ToString();
        }

        /// <summary>
        /// Returns minValue up to but not including maxValue, and maxValue must exceed minValue. A
        /// zero range makes the modulo throw DivideByZeroException.
        /// </summary>
        private static int SecureNext(int minValue, int maxValue)
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                uint range = (uint)(maxValue - minValue);
                // For range 9, uint.MaxValue % 9 is 3, so limit is 4294967292 and only the top
                // four values are redrawn, which keeps the modulo unbiased.
                uint limit = uint.MaxValue - (uint.MaxValue % range);
                byte[] buffer = new byte[4];
                uint value;
                do
                {
                    rng.GetBytes(buffer);
                    value = BitConverter.ToUInt32(buffer, 0);
                } while (value >= limit);
                return (int)(minValue + value % range);
            }
        }

        /// <summary>
        /// Rereads the same BankIcon.json on every call and returns a fresh list rather than the
        /// cached one.
        /// </summary>
        public List<BankImage> GetBankImages()
        {
            var assm = this.GetType().GetTypeInfo().Assembly;
            var json = new StreamReader(assm.GetManifestResourceStream(assm.GetName().Name + ".Resources.BankIcon.json")).ReadToEnd();
            return JsonConvert.DeserializeObject<List<BankImage>>(json);
        }
    }
}
