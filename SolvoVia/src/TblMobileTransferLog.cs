/*
 * Holds one transfer log record. It has Guid codes, source and destination ids, a price, and
 * confirmation flags that each pair with a nullable date. Every field except Id is nullable, so a
 * record can be partly filled.
 */
using System;

namespace SolvoVia
{
    public class TblMobileTransferLog
    {
        public long Id { get; set; }

        public Guid? UidMobileTransferLog { get; set; }

        public Guid? UserCode { get; set; }
        public Guid? MobileRegisteredDeviceCode { get; set; }
        public Guid? TokenTypeCode { get; set; }
        public Guid? MobileTransferTokenCode { get; set; }
        public DateTime? RequestDate { get; set; }
        public string SourceId { get; set; }
        public short? SourceType { get; set; }
        public string DestinationId { get; set; }
        public string Description { get; set; }
        public long? Price { get; set; }
        /// <summary>
        /// Each of these flags is a bool?, so an unset value is null and is kept apart from false.
        /// The same applies to the long? and Guid? fields, where null is kept apart from zero or an
        /// empty Guid.
        /// </summary>
        public bool? FromIpg { get; set; }
        public Guid? Ipgcode { get; set; }
        public bool? Ipgconfirm { get; set; }
        public DateTime? IpgconfirmDate { get; set; }
        public long? SanadId { get; set; }
        public bool? BankDbconfirm { get; set; }
        public DateTime? IpconfirmDate { get; set; }
        public DateTime? BankDbconfirmDate { get; set; }
        public long? IpgOrderid { get; set; }
        public string IpgRefid { get; set; }
        public string DestinationName { get; set; }
        public int? Charge { get; set; }
        public long? CustomerCode { get; set; }
    }
}
