/*
 * Holds the list of card block reasons that a card deactivation screen can offer. The constructor
 * seeds the list with three ID and title pairs. PropertyChanged is raised only when the whole list
 * is replaced through the setter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public class CardBlockReasonType
    {
        public string Title { get; set; }
        public int ID { get; set; }
    }

    public class CardDeactiveModel : INotifyPropertyChanged
    {
        public List<CardBlockReasonType> ListCardBlockReasonType
        {
            get
            {
                return _ListCardBlockReasonType;
            }
            set
            {

                // This compares references, so adding or removing items in the existing list never
                // raises PropertyChanged.
                if (_ListCardBlockReasonType != value) // Check that the value is different
                {
                    _ListCardBlockReasonType = value;
                    OnPropertyChanged(nameof(ListCardBlockReasonType));
                }
            }
        }
        private List<CardBlockReasonType> _ListCardBlockReasonType = new List<CardBlockReasonType>();
        /// <summary>
        /// Items are added through the getter to the list the field already holds, so no change
        /// event fires; the IDs run 3, 2, 1 in that order.
        /// </summary>
        public CardDeactiveModel()
        {
            ListCardBlockReasonType.Add(new CardBlockReasonType { ID = 3, Title = "سرقت کارت" });
            ListCardBlockReasonType.Add(new CardBlockReasonType { ID = 2, Title = "مفقود شدن کارت" });
            ListCardBlockReasonType.Add(new CardBlockReasonType { ID = 1, Title = "سایر موارد" });
        }


        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// CallerMemberName fills in the name when the caller omits it; the setter above passes it
        /// explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
