using System;
using System.Globalization;

namespace SolvoVia
{
    /// <summary>
    /// Solar Hijri (Persian) dates as the service and the receipts write them.
    /// </summary>
    public static class DateTimeExtension
    {
        public enum PersianDateType
        {
            /// <summary>yyyy/MM/dd, e.g. 1402/07/05.</summary>
            NumberMode,
            /// <summary>yyyy/MM/dd HH:mm, e.g. 1402/07/05 14:30.</summary>
            ShortDateTime
        }

        public static string ToPersianDateString(this DateTime dateTime, PersianDateType dateType)
        {
            PersianCalendar pc = new PersianCalendar();
            string date = string.Format(CultureInfo.InvariantCulture, "{0:0000}/{1:00}/{2:00}",
                pc.GetYear(dateTime), pc.GetMonth(dateTime), pc.GetDayOfMonth(dateTime));
            if (dateType == PersianDateType.ShortDateTime)
            {
                return date + " " + dateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            }
            return date;
        }

        /// <summary>
        /// True when the date lies in the range the Persian calendar can write.
        /// </summary>
        public static bool IsPersianDate(this DateTime dateTime)
        {
            PersianCalendar pc = new PersianCalendar();
            return dateTime >= pc.MinSupportedDateTime && dateTime <= pc.MaxSupportedDateTime;
        }
    }
}
