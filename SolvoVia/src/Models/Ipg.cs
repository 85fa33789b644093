using System;
using Newtonsoft.Json;

namespace SolvoVia
{
    /// <summary>
    /// A payment gateway. The price limits are null when the gateway has none. GroupKey is set by
    /// the page (the radio group of the list) and is not part of the reply.
    /// </summary>
    public class Ipg
    {
        public Guid UidIpg { get; set; }
        public string Title { get; set; }
        public string UrlBankImg { get; set; }
        public bool AutoSelect { get; set; }
        public long? MinPriceTransfer { get; set; }
        public long? MaxPriceTransfer { get; set; }
        [JsonIgnore]
        public object GroupKey { get; set; }
    }
}
