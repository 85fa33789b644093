/*
 * Holds the editable name and content of a favorite as a nested view model whose two string
 * properties notify listeners through INotifyPropertyChanged. Each setter stores the new value and
 * raises PropertyChanged only when the value differs from the stored one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FormsControls.Base;
using NodaTime;
using RestSharp;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList : AnimationPage
    {
        public class EditBoxModelClass : INotifyPropertyChanged
        {
            private string _FavoriteContent;
            private string _FavoriteName;

            public string FavoriteContent
            {
                get { return _FavoriteContent; }
                set
                {
                    // The != operator on strings compares by value, so assigning identical text,
                    // or null over null, raises no event and bound views are not refreshed
                    // needlessly.
                    if (value != _FavoriteContent)
                    {
                        _FavoriteContent = value;
                        OnPropertyChanged(nameof(FavoriteContent));
                    }
                }
            }

            public string FavoriteName
            {
                get { return _FavoriteName; }
                set
                {
                    if (value != _FavoriteName)
                    {
                        _FavoriteName = value;
                        OnPropertyChanged(nameof(FavoriteName));
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                // With no subscribers the null-conditional call does nothing. The arguments carry
                // only the changed property's name, so listeners can react to that one property.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
