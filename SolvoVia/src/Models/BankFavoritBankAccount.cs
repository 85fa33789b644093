using System;

namespace SolvoVia
{
    /// <summary>
    /// A saved destination. FavoritAccountTypeCode is one of UserUtility.FavoriteTypes.
    /// </summary>
    public class BankFavoritBankAccount
    {
        public Guid UidFavoritBankAccount { get; set; }
        public string DefinitionAccount { get; set; }
        public string Description { get; set; }
        public Guid FavoritAccountTypeCode { get; set; }
    }
}
