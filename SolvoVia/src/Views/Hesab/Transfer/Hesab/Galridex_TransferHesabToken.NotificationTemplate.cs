/*
 * Builds the page and a factory for a popup notification template. Each instantiation of the
 * template creates a fresh two-column grid holding a resource-styled icon label and a fixed
 * message label. Resource lookups go through FindResource, which checks the page's dictionary
 * before the application's.
 */
using SolvoVia.Converters;
using Xamarin.Essentials;
using Microsoft.IdentityModel.Tokens;
using RestSharp;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Transfer.Hesab
{
    public partial class Galridex_TransferHesabToken : FormsControls.Base.AnimationPage
    {
        public Galridex_TransferHesabToken()
        {
            InitializeComponent();
        }

        private DataTemplate CreatePopupNotificationTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // Each grid gets its own name scope, so the message label can be found by name
                // within that instance without clashing with other instances or the page.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);

                // The icon gets a fixed 50-unit column, and the star column gives the message all
                // remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindResource("ErrorIconLabelStyle"),
                    Text = (string)FindResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                // This label is registered by name in the grid's scope, so code holding the grid
                // can look it up and change its text.
                var Lbl_popupnotification = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "موجودی حساب شما به روز رسانی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Lbl_popupnotification", Lbl_popupnotification);
                Grid.SetColumn(Lbl_popupnotification, 1);
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            });
        }

        private object FindResource(string key)
        {
            // The page's resources take precedence. If Resources is null or lacks the key, the
            // application dictionary's indexer handles the lookup, including for keys missing
            // there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
