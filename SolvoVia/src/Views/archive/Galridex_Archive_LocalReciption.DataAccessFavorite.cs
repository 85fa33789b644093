/*
 * Code-behind for a Xamarin.Forms archive page that adds a card or Shaba number to the user's
 * favourites when a list entry is tapped. The tap handler runs in a fixed order: read the card
 * balance endpoint, pick the first card or Shaba entry from the embedded list, fetch favourite
 * details from AVKLIST, then POST them to ADDFavorite with a type header. Each call goes through
 * DataAccess.ApiCall and is used straight away on the UI thread. A modal notice page then says
 * either that the number was added or that none was found, but only while
 * Galridex_Archive_Local.st_Network is true. The nested template class builds the same notice
 * layout as a standalone view.
 */
using System;
using System.Collections.Generic;
using SolvoVia.ViewModels;
using SolvoVia.Models.account;
using SolvoVia.Models.service;
using FormsControls.Base;
using SolvoVia.Views.service;
using SolvoVia.Models.card;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using RestSharp;
using SolvoVia.Models.BankMovement;
using Plugin.DeviceInfo;
using SolvoVia.Models.transaction;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms.Xaml;
using SolvoVia.ViewModels.card;
using SolvoVia.Models;
using System.Globalization;
using Int32 = System.Int32;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Galridex_Archive_LocalReciption : AnimationPage
    {
        private bool st_cardtoshabaorcard;
        private bool st_sourceisvalid;


        /// <summary>
        /// InitializeComponent must run first so the XAML elements exist. The title set here is
        /// what the next page's back button shows.
        /// </summary>
        public Galridex_Archive_LocalReciption()
        {

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this,"Back");
        }
        #region zero oreder set add favorite
        /// <summary>
        /// Tap handler behind the add-favourite entry. An empty balance response or a null Desc
        /// shows a system-error alert and returns before any favourite request is made. The alerts
        /// are not awaited.
        /// </summary>
        private void stacklist_addFavorit(object sender, EventArgs e)
        {

            var isShaba = false;
            var isCard = false;

            // The binding context must print as an integer, with or without thousands commas, or
            // Convert.ToInt64 throws. For example "1,250,000" becomes 1250000 and then "1,250,000"
            // again. A value of 0 formats as an empty string under "#,#".
            string amountstring = Convert.ToInt64(this.BindingContext.ToString().Replace(",", "")).ToString("#,#", CultureInfo.InvariantCulture);
            string source = "";
            string receptioncard = "";
            List<ComboBoxModel> model = new List<ComboBoxModel>();
            CardBalenceModels cardBalence = new CardBalenceModels();
            // The balance endpoint is read first because its Desc field holds the list of the
            // user's numbers that the loop below scans.
            var request = new RestRequest("api/Tokenize/CardBalenceforsartmoubadele", Method.GET);
            var restReponse = DataAccess.ApiCall(request);
            // The null-conditional covers both a null response and a response with empty content.
            if (string.IsNullOrEmpty(restReponse?.Content))
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
            cardBalence = JsonConvert.DeserializeObject<CardBalenceModels>(restReponse.Content);
            // The balance response carries a second JSON document, a list of ComboBoxModel, inside
            // its Desc string. So it is parsed twice. A null Desc stops here before any favourite
            // is added.
            if (cardBalence?.Desc == null)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
            model =JsonConvert.DeserializeObject<List<ComboBoxModel>>(cardBalence.Desc.Trim());

        // Scans the list in order and stops at the first entry whose Type is either the Shaba
        // label or the card label. So at most one of isShaba and isCard ends up true, and only
        // that entry's trimmed Number is kept. Entries of any other type are skipped.
        foreach (var item in model)
        {
            if (item.Type == "و حساب شبا")//نوع شبا
            {
                isShaba = true;
                source = item.Number.Trim();
                break;
            }
            if (item.Type == "و شماره کارت")//نوع شماره کارت
            {
                isCard = true;
                receptioncard = item.Number.Trim();
                break;
            }
        }

        // With neither flag set, nothing is sent to the server. Only the "not found" notice path
        // below runs.
        if ((isShaba) || (isCard))
        {
            #region recption
            AddFavoriteModel addaccount = new AddFavoriteModel();
            string accounttype2 = "";
            // This local-list type is only a fallback. The AVKLIST flags below overwrite it
            // whenever any of them is true.
            if (isShaba == true)
            {
                accounttype2 = "IsShaba";

            }
            if (isCard == true)
            {
                accounttype2 = "IsCard";

            }

            // AVKLIST supplies the favourite's bank, name, type, number and amount. Every one of
            // these is copied through ToString, so each must be present in the response.
            var request2 = new RestRequest("api/Tokenize/AVKLIST", Method.GET);
            var restReponse2 = DataAccess.ApiCall(request2);
            addaccount = JsonConvert.DeserializeObject<AddFavoriteModel>(restReponse2.Content);

            FavoriteModels ob = new FavoriteModels();
            ob.BankName = addaccount.BankName.ToString();
            ob.favName = addaccount.favName.ToString();
            ob.favType = addaccount.favType.ToString();
            ob.favNumber = addaccount.favNumber.ToString();
            ob.Amount = addaccount.Amount.ToString();
            ob.favNumberTypeisShaba = addaccount.favNumberTypeisShaba;
            ob.favNumberTypeisCard = addaccount.favNumberTypeisCard;
            ob.favNumberTypeisAccount = addaccount.favNumberTypeisAccount;



            // Shaba outranks card, and card outranks account. Each branch also sets the display
            // label stored in favType and the header value. For example, if AVKLIST marks both
            // Shaba and card, favType gets the Shaba label and the header is "IsShaba". If it
            // marks none, favType keeps the server's text and the header keeps the value taken
            // from the local list.
            if (addaccount.favNumberTypeisShaba == true)
            {
                ob.favNumberTypeisShaba = true;
                ob.favType = "و حساب شبا";
                accounttype2 = "IsShaba";

            }

            else if (addaccount.favNumberTypeisCard == true)
            {
                ob.favNumberTypeisCard = true;
                ob.favType = "و شماره کارت";
                accounttype2 = "IsCard";

            }
            else if (addaccount.favNumberTypeisAccount == true)
            {
                ob.favNumberTypeisAccount = true;
                ob.favType = "و شماره حساب ( فقط بانک سپه )";
                accounttype2 = "IsAcccount";

            }

            // The type header tells ADDFavorite which number kind ob carries. The value is one of
            // "IsShaba", "IsCard" or "IsAcccount", spelled as the code sends it.
            var request77 = new RestRequest("api/Tokenize/ADDFavorite", Method.POST);
            request77.AddHeader("Content-type", "application/json");
            request77.AddHeader("type", accounttype2);
            var restReponse77 = DataAccess.ApiCall(request77, ob);
            AddFavoriteModel transferedmodel = new AddFavoriteModel();
            transferedmodel = JsonConvert.DeserializeObject<AddFavoriteModel>(restReponse2.Content);

            #endregion

            #region popupnotifition
            // Asks the platform popup service for a popup that has no header or footer, is 200 by
            // 50 in size, and does not close on the back button.
            var mainRoot = DependencyService.Get<ICustomPopupService>().YieldCustomPopup(new SfPopup
            {
                CloseOnBackButtonPress = false,
                ShowFooter = false,
                ShowHeader = false,
                WidthRequest = 200,
                HeightRequest = 50,
            });
            // The outer grid only wraps an inner two-column grid. A fixed 50-unit column holds the
            // icon and a star column holds the message.
            var grid = new Grid
            {
                Children = {

                        #region popup content
                        new Grid
                        {
                            // Each child entry of the form { view, column, row } goes through
                            // Grid's Children.Add(view, left, top). So the icon lands in column 0
                            // and the message in column 1 of row 0.
                            RowSpacing=0,
                            ColumnSpacing=5,
                            ColumnDefinitions =
                            {
                                    new ColumnDefinition { Width = new GridLength(50) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {

                                #region icon
                                {
                                    new Label
                                    {
                                       Style=  (Style)Application.Current.Resources["ErrorIconLabelStyle"],
                                       Text= (string)Application.Current.Resources["Notification"],
                                       VerticalOptions=  LayoutOptions.Center,
                                       HorizontalOptions=  LayoutOptions.Center
                                    },
                                    0, 0
                                },
                                #endregion

                                #region notificit body
                                {
                                    new Label
                                    {

                                        // The message text says the card number was added to the
                                        // favourite accounts list. The StyleId matches the name
                                        // registered by PopupNotificationTemplate.
                                        TextColor =Color.Black,
                                        Margin=new Thickness(10,0),
                                        FontFamily="IranSans",
                                        Text="شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                                        FontSize=  12,
                                        HorizontalTextAlignment= TextAlignment.Center,
                                        VerticalTextAlignment=  TextAlignment.Center,
                                        StyleId="Lbl_popupnotification"
                                    },
                                    1, 0
                                }
                                #endregion

                            }
                        }
                        #endregion
            }
            };

            #endregion

            #region when_mojodii_kart_avail
            // The popup is only built while the shared st_Network flag on Galridex_Archive_Local
            // is true. Otherwise the handler ends silently.
            if (Galridex_Archive_Local.st_Network)
            {

                // The notice grid is wrapped in its own ContentPage so it can be pushed as a modal
                // page.
                var page = new ContentPage
                {
                    Content = grid,
                };
                // This SfPopup only wraps the same page in a template with a 300 by 50 view box.
                // The page itself, not the popup, is what gets pushed.
                var popup = new SfPopup
                {
                    Popup =
                    {
                          ContentTemplate= new DataTemplate(()=>
                          {
                              return page;
                          }),
                          ViewBoxWidth=300,
                          ViewBoxHeight=50
                    },

                };
                // The popup was created just above and is not added to any layout here, so this
                // check leads straight to the push.
                if (popup.Parent == null)
                {

                    // The notification page is pushed modally. The push is not awaited, so the
                    // handler returns before the navigation finishes.
                    Navigation.PushModalAsync(page);
                }
            }
            #endregion
        }

        else
        {

            #region popupnotifition nashenakhte
            // Same popup request as in the "added" branch, made for the case where no card or
            // Shaba entry was found.
            var mainRoot1 = DependencyService.Get<ICustomPopupService>().YieldCustomPopup(new SfPopup
            {
                CloseOnBackButtonPress = false,
                ShowFooter = false,
                ShowHeader = false,
                WidthRequest = 200,
                HeightRequest = 50,
            });
            // Same layout as the "added" notice. Only the message differs: it says no card number
            // or Shaba account was found.
            var grid1 = new Grid
            {
                Children = {

                        #region popup content nashenakhte
                        new Grid
                        {
                            RowSpacing=0,
                            ColumnSpacing=5,
                            ColumnDefinitions =
                            {
                                    new ColumnDefinition { Width = new GridLength(50) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                            Children =
                            {

                                #region icon
                                {
                                    new Label
                                    {
                                       Style=  (Style)Application.Current.Resources["ErrorIconLabelStyle"],
                                       Text= (string)Application.Current.Resources["Notification"],
                                       VerticalOptions=  LayoutOptions.Center,
                                       HorizontalOptions=  LayoutOptions.Center
                                    },
                                    0, 0
                                },
                                #endregion

                                #region notificit body
                                {
                                    new Label
                                    {

                                        TextColor =Color.Black,
                                        Margin=new Thickness(10,0),
                                        FontFamily="IranSans",
                                        Text="شماره کارت یا شماره حساب و شبا یافت نشد",
                                        FontSize=  12,
                                        HorizontalTextAlignment= TextAlignment.Center,
                                        VerticalTextAlignment=  TextAlignment.Center,
                                        StyleId="Lbl_popupnotification"
                                    },
                                    1, 0
                                }
                                #endregion

                            }
                        }
                        #endregion
            }
            };

            #endregion

            #region when_mojodii_kart_avail nashenakhte
            // The "not found" notice is gated on the same shared network flag, so with the flag
            // false the tap shows nothing at all.
            if (Galridex_Archive_Local.st_Network)
            {

                var page = new ContentPage
                {
                    Content = grid1,
                };
                var popup1 = new SfPopup
                {
                    Popup =
                    {
                          ContentTemplate= new DataTemplate(()=>
                          {
                              return page;
                          }),
                          ViewBoxWidth=300,
                          ViewBoxHeight=50
                    },

                };
                if (popup1.Parent == null)
                {

                    // The same unawaited modal push as in the "added" branch applies here.
                    Navigation.PushModalAsync(page);
                }
            }
            #endregion




        }
        #endregion
    }

        /// <summary>
        /// Builds the "added" notice grid outside the tap handler. It uses the same columns, icon
        /// resources and message as the inline version.
        /// </summary>
        private sealed class PopupNotificationTemplate
        {
            /// <summary>
            /// Returns object so it can serve as the factory of a Func-based DataTemplate. Each
            /// call builds a new grid and a new name scope.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var notificationLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var grid = new Grid
                {
                    ColumnSpacing = 5,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    Children =
                    {
                        {
                            new Label
                            {
                                // A value set directly on a Xamarin.Forms element outranks a
                                // setter from its Style, so the icon's font size stays 12 whatever
                                // ErrorIconLabelStyle sets.
                                FontSize = 12,
                                Style = (Style)Application.Current.Resources["ErrorIconLabelStyle"],
                                Text = (string)Application.Current.Resources["Notification"],
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.Center
                            },
                            0, 0
                        },
                        { notificationLabel, 1, 0 }
                    }
                };

                // Giving the grid its own name scope and registering the message label in it lets
                // a by-name lookup against this grid find "Lbl_popupnotification", even though no
                // XAML declared it.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", notificationLabel);
                // The label is built without a StyleId, so it is given the same id the inline
                // notice labels use.
                if (notificationLabel.StyleId == null)
                {
                    notificationLabel.StyleId = "Lbl_popupnotification";
                }

                // The caller receives the grid itself, with the icon in column 0 and the message
                // in column 1 of row 0.
                return grid;
            }
        }
    }
}
