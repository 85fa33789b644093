using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SolvoVia.Views.archive
{
    /// <summary>
    /// One row of the receipt archive: a TblMobileTransferLog row with the date and the
    /// destination's bank as the list and the receipt pages show them.
    /// </summary>
    public class ArchiveListItem : TblMobileTransferLog
    {
        /// <summary>
        /// The bank of the destination: by its sheba's bank code (IR, two check digits, then the
        /// code) or by its card's BIN (first six digits); null for an account number or an unknown bank.
        /// </summary>
        public string BankName
        {
            get
            {
                string id = (DestinationId ?? "").Trim().ToUpperInvariant();
                if (id.StartsWith("IR") && id.Length >= 7 && int.TryParse(id.Substring(4, 3), out int code))
                    return UserUtility.bankImages.FirstOrDefault(x => x.BankCode == code)?.BankName;
                if (id.Length == 16 && int.TryParse(id.Substring(0, 6), out int bin))
                    return UserUtility.bankImages.FirstOrDefault(x => x.BIN == bin)?.BankName;
                return null;
            }
        }

        /// <summary>The date the bank confirmed the transfer (else the request date), e.g. 1402/07/05 14:30.</summary>
        public string PersianDate => (BankDbconfirmDate ?? RequestDate)?.ToPersianDateString(DateTimeExtension.PersianDateType.ShortDateTime);

        // What the list row (Galridex_Archive.ItemTemplate.cs) binds besides the log's own fields.
        static readonly List<ArchiveType> ArchiveTypes = new ArchiveSearchViewModel().ListArchiveType;

        public string TokenTypeCodeName => ArchiveTypes.FirstOrDefault(x => Guid.Parse(x.ID) == TokenTypeCode)?.Title;
        public string DestinationLableTxt => "مقصد";
        public string PricePersian => Price?.ToString("n0", new CultureInfo("en-US")) + " ریال";
        public string ConfirmText => BankDbconfirm == true ? "انجام شده" : "انجام نشده";
    }
}
