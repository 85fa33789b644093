using System;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// One of the customer's loans as CarouselVamViewModel builds it from CustomerLoanList
    /// (StaticModels.Vamsource). Amounts are rials.
    /// </summary>
    public class VamModel
    {
        public int ID { get; set; }
        public int Count { get; set; }
        public long VamID { get; set; }
        public int VamType { get; set; }
        public string Name { get; set; }
        public long TotalPrice { get; set; }
        public int GhestCount { get; set; }
        public int PaintGhestCount { get; set; }
        public int RemaindGhestCount { get; set; }
        public double Mandeh { get; set; }
        public double MablaghMoavagh { get; set; }
        public int Moavagh { get; set; }
        public DateTime Berozresani { get; set; }
        /// <summary>
        /// The card colour of the loan's type from the local card settings, as text ("#4DACD1");
        /// the loan card binds it as its background.
        /// </summary>
        public string CardColor { get; set; }

        public string TotalPriceText { get { return TotalPrice.ToString("n0") + " ریال"; } }
        public string MandehText { get { return Mandeh.ToString("n0") + " ریال"; } }
        public string MablaghMoavaghText { get { return MablaghMoavagh.ToString("n0") + " ریال"; } }
    }
}
