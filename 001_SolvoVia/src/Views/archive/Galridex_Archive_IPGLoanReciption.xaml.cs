using SolvoVia.ServiceCall;
using SolvoVia.ServiceCall.OpenAccount;
using FormsControls.Base;

using AppResources = SolvoVia.Resources.Galridex_Mobilebanking_Resources;
using DataAccess = SolvoVia.SqliteDataAccess.Galridex_DataAccess;
using DataModels = SolvoVia.Model.Galridex_Models;
using Xamarin.Forms;
using SolvoVia.Resources;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_IPGLoanReciption : AnimationPage
    {

        private string WebServiceUrl, username, password, ReceptionNo;
        public string IpgLoanReceptionNo
        {
            get;set;
        }
        public Galridex_Archive_IPGLoanReciption()
        {


            WebServiceUrl = Settings.WebServiceUrl;
            username = Settings.UserName;
            password = Settings.Password;

            // Must run after the settings reads and before the theme merge, since
            // InitializeComponent builds the page's Resources dictionary that the theme loop
            // writes into.
            InitializeComponent();


            #region Set App Theme

            string _savedTheme = Settings.Theme;
            // Any saved value other than Violet, including empty or unknown, falls through to the
            // green theme.
            if (_savedTheme == EnumThemeName.Violet.ToString())
            {
                var theme = AppBaseViolet.InfoColorResource;
                foreach (var item in theme)
                {
                    // Existing keys are overwritten instead of added, because
                    // ResourceDictionary.Add throws on a duplicate key.
                    if (Resources.ContainsKey(item.Key))
                    {
                        Resources[item.Key] = item.Value;
                    }
                    else
                    {
                        Resources.Add(item.Key, item.Value);
                    }
                }
            }
            else
            {
                var theme = AppBaseGreen.InfoColorResource;
                foreach (var item in theme)
                {
                    if (Resources.ContainsKey(item.Key))
                    {
                        Resources[item.Key] = item.Value;
                    }
                    else
                    {
                        Resources.Add(item.Key, item.Value);
                    }
                }

            }

            #endregion

            // Runs the entry animation only if the page is not already marked animated, so it does
            // not replay.
            if (!this.IsAnimated)
            {
                AnimateIn();
            }
        }

        #region Popup Notification Template

        /// <summary>
        /// Expression-bodied property, so each read builds a new DataTemplate; a popup bound to it
        /// gets a fresh template per access.
        /// </summary>
        public DataTemplate PopupNotificationTemplate => new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnSpacing = 5
            };
            // Fixed 50-unit icon column; the message takes the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLabel = new Label
            {
                FontSize = 12,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = (string)FindStaticResource("Notification"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(iconLabel, 0);
            grid.Children.Add(iconLabel);

            var Lbl_popupnotification = new Label
            {
                StyleId = "Lbl_popupnotification",
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0),
                FontFamily = "IranSans",
                Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(Lbl_popupnotification, 1);
            grid.Children.Add(Lbl_popupnotification);

            return grid;
        });

        /// <summary>
        /// Page resources are checked before application resources, so a page-level key (including
        /// theme colours merged in the constructor) wins over an app-wide one. Returns null when
        /// neither has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        #endregion
    }
}
