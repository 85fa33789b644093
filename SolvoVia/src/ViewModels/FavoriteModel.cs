using System;
using System.Linq;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// A saved destination (card, account or sheba) as GetFavorit_BankAccount returns it
    /// (StaticModels.FavoriteSource). FavoritAccountTypeCode is one of UserUtility.FavoriteTypes.
    /// </summary>
    public class FavoriteModel : System.ComponentModel.INotifyPropertyChanged
    {
        public Guid UidFavoritBankAccount { get; set; }
        public string DefinitionAccount { get; set; }
        /// <summary>
        /// Raises PropertyChanged, so the favourites list shows a rename (Btn_ConFirmEdit_Clicked) at once.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Description))); }
        }
        private string _Description;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public Guid FavoritAccountTypeCode { get; set; }

        /// <summary>
        /// The Guid as text, for the list's select button tag.
        /// </summary>
        public string UidFavoritBankAccountString { get { return UidFavoritBankAccount.ToString(); } }

        private string Digits { get { return new string((DefinitionAccount ?? "").Where(char.IsDigit).ToArray()); } }

        /// <summary>
        /// A card number is shown in groups of four (6037-9912-3456-7890); accounts and shebas
        /// as saved.
        /// </summary>
        public string DefinitionAccountForBinding
        {
            get
            {
                if (FavoritAccountTypeCode != UserUtility.FavoriteTypes[UserUtility.FavoriteType.Card] || Digits.Length != 16)
                    return DefinitionAccount;
                return string.Join("-", Enumerable.Range(0, 4).Select(i => Digits.Substring(i * 4, 4)));
            }
        }

        /// <summary>
        /// The bank logo "b{BankCode}.png": a card's bank by its first six digits (BIN), a sheba's
        /// by the three digits after the check digits; an account is one of this bank's, Logo.png.
        /// </summary>
        public string ImageLogoSource
        {
            get
            {
                BankImage bank = null;
                if (FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Card] && Digits.Length >= 6)
                    bank = UserUtility.bankImages.FirstOrDefault(x => x.BIN == int.Parse(Digits.Substring(0, 6)));
                else if (FavoritAccountTypeCode == UserUtility.FavoriteTypes[UserUtility.FavoriteType.Sheba] && Digits.Length >= 5)
                    bank = UserUtility.bankImages.FirstOrDefault(x => x.BankCode == int.Parse(Digits.Substring(2, 3)));
                else
                    return "Logo.png";
                return bank == null ? null : "b" + bank.BankCode + ".png";
            }
        }
    }
}
