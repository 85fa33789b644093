using System.Collections.ObjectModel;

namespace SolvoVia.ViewModels
{
    /// <summary>
    /// The cards to pick from: a snapshot of StaticModels.Cardsource taken at construction.
    /// </summary>
    public class CardSelectViewModel
    {
        public ObservableCollection<CardModel> CardsModels { get; private set; }

        public CardSelectViewModel()
        {
            CardsModels = new ObservableCollection<CardModel>(StaticModels.Cardsource);
        }
    }
}
