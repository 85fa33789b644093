/*
 * Builds a right-to-left page in code that shows one card's number and withdrawable balance and
 * takes a one-time code to switch the card's active state. The constructor builds the view tree,
 * then SetModel picks the prompt text and button colours from the card's Status and opens the
 * popup. Submitting runs SetCard. SetCard rejects blocked or user-disabled cards; otherwise it
 * sends the card data with the entered code. On success it pops the page; on failure it shows the
 * shared server message and brings back the submit and refresh buttons, and refresh reruns
 * GetToken.
 */
using System;
using System.Threading.Tasks;
using SolvoVia.Cards;
using SolvoVia.Controller;
using SolvoVia.Controls;
using SolvoVia.Converters;
using SolvoVia.ViewModels;
using SolvoVia.Views.Popup;
using SolvoVia.Views.Tools;
using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfGauge.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_CardActiveDeactiveToken : FormsControls.Base.AnimationPage
    {
        CardInfoModel _card;
        bool Confirmed = false;
        public Galridex_CardActiveDeactiveToken(CardInfoModel card)
        {
            // Order matters: InitializeComponent creates the controls that SetModel writes to, and
            // _card must be assigned before SetModel reads it.
            InitializeComponent();
            _card = card;
            SetModel();
        }

        /// <summary>
        /// ColorConverter is registered in Resources before the view tree is built because the
        /// token border's focus binding looks it up from there.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "ColorConverter", new BooleanToColorConverter() },
                { "InverseBoolConverter", new InverseBoolConverter() },
                { "FirstValidationErrorConverter", new NameValidationConverter() }
            };
            FlowDirection = FlowDirection.RightToLeft;
            NavigationPage.SetHasNavigationBar(this, false);
            PageAnimation = new SlidePageAnimation { Duration = AnimationDuration.Medium, Subtype = AnimationSubtype.FromTop };

            var root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            popupnotification = new SfPopupLayout
            {
                StaysOpen = false,
                OverlayMode = OverlayMode.Transparent,
                PopupView = new PopupView
                {
                    ShowCloseButton = false,
                    AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Fade,
                    ShowHeader = false,
                    ShowFooter = false,
                    AutoSizeMode = AutoSizeMode.Height
                }
            };
            root.Children.Add(popupnotification);

            var headerBackground = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(241, 244, 246)
            };
            headerBackground.Children.Add(new Frame
            {
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Opacity = 0.5,
                Content = new Image { Source = "HeadBack.jpg", Aspect = Aspect.AspectFill }
            });
            root.Children.Add(headerBackground, 0, 0);

            var body = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var header = new Grid { Margin = new Thickness(10), HorizontalOptions = LayoutOptions.FillAndExpand };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.Children.Add(new Label
            {
                Text = "ابطال کارت",
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "IranSans-Bold"
            }, 0, 0);

            var navigation = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.End
            };
            Btn_Home = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Content = new Label
                {
                    FontSize = 25,
                    Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                    Text = (string)Application.Current.Resources["feather_Home"]
                }
            };
            Btn_Home.Clicked += Btn_Home_Clicked;
            navigation.Children.Add(Btn_Home);
            Btn_Back = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Content = new Label
                {
                    FontSize = 25,
                    Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                    Text = (string)Application.Current.Resources["feather_Back"]
                }
            };
            Btn_Back.Clicked += Btn_Back_Clicked;
            navigation.Children.Add(Btn_Back);
            header.Children.Add(navigation, 1, 0);
            body.Children.Add(header);

            var cards = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            CurentCardView = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft
            };
            var cardNumberRow = new Grid { HorizontalOptions = LayoutOptions.Fill, ColumnSpacing = 10 };
            cardNumberRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            cardNumberRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardNumberRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            cardNumberRow.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardNumberRow.Children.Add(new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = "Logo.png"
            }, 0, 0);
            var cardNumberStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };
            cardNumberStack.Children.Add(new Label
            {
                FontSize = 12,
                Text = "شماره کارت",
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            });
            var cardNumberLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                FlowDirection = FlowDirection.LeftToRight,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            cardNumberLabel.SetBinding(Label.TextProperty, new Binding("CurrentCard.CardNumberText"));
            cardNumberStack.Children.Add(cardNumberLabel);
            cardNumberRow.Children.Add(cardNumberStack, 1, 0);
            CurentCardView.Children.Add(cardNumberRow);

            var balanceRow = new Grid { HorizontalOptions = LayoutOptions.Fill };
            balanceRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            balanceRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            balanceRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var balanceTitle = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            balanceTitle.Children.Add(new Label
            {
                Text = "موجودی قابل برداشت",
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold"
            });
            balanceRow.Children.Add(balanceTitle, 1, 0);
            var balanceValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.End
            };
            balanceValue.Children.Add(new Label
            {
                FontFamily = "IranSans",
                FontSize = 12,
                TextColor = Color.DarkGray,
                Text = "ریال"
            });
            var balanceLabel = new Label
            {
                TextColor = Color.Green,
                FontSize = 12,
                FontFamily = "IranSans-Bold"
            };
            balanceLabel.SetBinding(Label.TextProperty, new Binding("CurrentCard.Mojodi", stringFormat: "{0:N0}"));
            balanceValue.Children.Add(balanceLabel);
            balanceRow.Children.Add(balanceValue, 2, 0);
            CurentCardView.Children.Add(balanceRow);

            cards.Children.Add(new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.White,
                Content = CurentCardView
            });

            var tokenStack = new StackLayout
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0, 20, 0, 0),
                Spacing = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            LA_Message = new Label
            {
                FontSize = 14,
                Text = "خطا",
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["EntryLabelStyle"],
                FontFamily = "IranSans-Bold"
            };
            tokenStack.Children.Add(LA_Message);
            LA_Error = new Label
            {
                FontSize = 12,
                Text = "خطا",
                IsVisible = false,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["EntryLabelStyle"],
                FontFamily = "IranSans-Bold"
            };
            tokenStack.Children.Add(LA_Error);
            tokenStack.Children.Add(new Label
            {
                FontSize = 12,
                Text = "شما در حال ابطال کارت فوق می باشید!",
                IsVisible = false,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["EntryLabelStyle"],
                FontFamily = "IranSans-Bold"
            });

            var tokenRow = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            tokenRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tokenRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            TokenEntry = new BorderlessEntry
            {
                FontSize = 12,
                Margin = new Thickness(15, 0),
                HeightRequest = 40,
                Placeholder = "رمز یکبار مصرف",
                Keyboard = Keyboard.Numeric,
                Style = (Style)Application.Current.Resources["BorderlessEntryStyle"],
                ReturnType = ReturnType.Done
            };
            var tokenBorder = new SfBorder
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["SignUpBorderlessEntryBorderStyle"],
                Content = TokenEntry
            };
            tokenBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
            tokenBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)Resources["ColorConverter"], converterParameter: "3", source: TokenEntry));
            tokenRow.Children.Add(tokenBorder, 0, 0);
            Btn_Refresh = new SfButton
            {
                FontSize = 12,
                IsVisible = false,
                WidthRequest = 50,
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Content = new Label
                {
                    FontSize = 12,
                    Style = (Style)Application.Current.Resources["ButtonIconStyleFeather"],
                    TextColor = Color.Orange,
                    Text = (string)Application.Current.Resources["feather_Refresh"]
                }
            };
            Btn_Refresh.Clicked += Btn_Refresh_Clicked;
            tokenRow.Children.Add(Btn_Refresh, 1, 0);
            tokenStack.Children.Add(tokenRow);

            GagTimer = new SfDigitalGauge
            {
                SegmentStrokeWidth = 3,
                HeightRequest = 60,
                CharacterHeight = 50,
                CharacterWidth = 20,
                WidthRequest = 150,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CharacterType = CharacterType.EightCrossEightDotMatrix,
                CharacterStrokeColor = Color.FromRgb(20, 108, 237)
            };
            tokenStack.Children.Add(GagTimer);

            var buttonsRow = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            var buttons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                FlowDirection = FlowDirection.RightToLeft,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Btn_SubmitLabel = new Label
            {
                FontSize = 12,
                Text = "ابطال کارت",
                FontFamily = "IranSans",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Btn_SubmitIndicator = new SfBusyIndicator
            {
                IsVisible = false,
                IsBusy = false,
                AnimationType = AnimationTypes.DottedCircularFluent,
                TextColor = Color.White,
                EnableAnimation = true,
                ViewBoxWidth = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ViewBoxHeight = 30
            };
            var submitContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
            };
            submitContent.Children.Add(Btn_SubmitLabel);
            submitContent.Children.Add(Btn_SubmitIndicator);
            Btn_Submit = new SfButton
            {
                FontSize = 10,
                FontFamily = "IranSans",
                BackgroundColor = Color.Green,
                HasShadow = true,
                HeightRequest = 40,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(20),
                TextColor = Color.White,
                Content = submitContent
            };
            Btn_Submit.Clicked += Btn_Submit_Clicked;
            buttons.Children.Add(Btn_Submit);

            LB_Btn_Cancle = new Label
            {
                FontSize = 12,
                Text = "انصراف",
                FontFamily = "IranSans",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var cancelContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
            };
            cancelContent.Children.Add(LB_Btn_Cancle);
            Btn_Cancle = new SfButton
            {
                FontSize = 10,
                FontFamily = "IranSans",
                BackgroundColor = Color.DarkRed,
                HasShadow = true,
                HeightRequest = 40,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(20),
                TextColor = Color.White,
                Content = cancelContent
            };
            Btn_Cancle.Clicked += Btn_Cancle_Clicked;
            buttons.Children.Add(Btn_Cancle);
            buttonsRow.Children.Add(buttons);
            tokenStack.Children.Add(buttonsRow);

            cards.Children.Add(new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White,
                Content = tokenStack
            });
            body.Children.Add(cards);
            root.Children.Add(body, 0, 0);

            Content = root;
        }

        void SetModel()
        {
            // When Status is true, submit turns red and cancel green; otherwise the green and
            // dark-red colours set in InitializeComponent stay.
            if (_card.Status)
            {
                LA_Message.Text = "شما در حال غیر فعال کردن کارت " + _card.CardTypeText + " هستید";
                Btn_Submit.BackgroundColor =Color.Red;
                Btn_Cancle.BackgroundColor =  Color.Green;
                popupnotification.Show();
            }
            else
            {
                LA_Message.Text = "شما در حال فعال کردن کارت " + _card.CardTypeText + " هستید";
                popupnotification.Show();
            }
        }
        Task StartTimer(int cardId)
        {

            return Task.Factory.StartNew(() =>
            {
                int _EnableCard_StartTime = (int)App.Settings.Get<int>("EnableCard_StartTime");
                int _EnableCard_ReStartSend = (int)App.Settings.Get<int>("EnableCard_ReStartSend");
                int _EnableCard_ReStartAfter = (int)App.Settings.Get<int>("EnableCard_ReStartAfter");
                // Seconds left are the configured start time minus the seconds elapsed since the
                // time TimerHelper returns for this card, e.g. 120 - 45 = 75. A negative result is
                // clamped to zero below.
                int starttime = (int)(_EnableCard_StartTime - (DateTime.UtcNow - TimerHelper.GetCardActiveDeactiveDateTime(cardId)).TotalSeconds);
                int starttimeToken = (int)(_EnableCard_ReStartSend - (DateTime.UtcNow - TimerHelper.GetCardActiveDeactiveDateTime(cardId)).TotalSeconds);
                if (starttime <= 0)
                    starttime = 0;
                // Counts down one second per step on a background task, so the returned task
                // completes about starttime seconds later.
                while (starttime > 0)
                {
                    starttime--;
                    System.Threading.Thread.Sleep(1000);
                }
            });
        }
        void Refresh()
        {
            LA_Error.IsVisible = false;
            Btn_Refresh.IsVisible = false;
            // Puts the label back in place of the busy indicator.
            Btn_Submit.Content = Btn_SubmitLabel;
        }

        private async void Btn_Home_Clicked(object sender, EventArgs e)
        {
            await Galridex_MainPage.Navigation.PopAsync(true);
        }

        private async void Btn_Back_Clicked(object sender, EventArgs e)
        {
            await Galridex_MainPage.Navigation.PopAsync(true);
        }

        private async void Btn_Refresh_Clicked(object sender, EventArgs e)
        {
            Btn_Refresh.IsVisible = false;
            LA_Error.IsVisible = false;
            await GetToken();
        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            Confirmed = false;
            Btn_Submit.IsVisible = false;
            // The label is swapped for the busy indicator while the request runs, and the
            // failed-call branch of SetCard restores both.
            Btn_Submit.Content = Btn_SubmitIndicator;
            await SetCard();
        }
        async Task<bool> SetCard()
        {
            // Blocked is checked before DisableType, so a card with both flags set shows only the
            // first message. Neither case contacts the server.
            if (_card.Blocked == true)
            {
                await MessageBoxController.MessageBox.WriteError("! کارت مسدود است پشتیبانی تماس حاصل فرمایید");
                return false;
            }
			else if(_card.DisableType == true)
			{
				await MessageBoxController.MessageBox.WriteError("! کارت توسط شما مسدود گردیده است , لطفا نسبت به فعالسازی مجدد کارت اقدام فرمایید ");
                return false;
            }
            else {

                var c = _card.DataForSendToAPI();
                // The entry text is passed as is, so an empty or null entry reaches the call
                // unchanged.
                var Theresult = await DeactivatingCard.CardActivationDeactivationAsync(c, TokenEntry.Text);
                if (Theresult == true)
                {
                    popupnotification.Show();
                    await Galridex_MainPage.Navigation.PopAsync(true);
                    return true;
                }
                else
                {
                    // The message is read from the shared ServerConnections.StaticModel, not from
                    // the call's result.
                    LA_Error.Text = ServerConnections.StaticModel.Message;
                    LA_Error.IsVisible = true;
                    Btn_Refresh.IsVisible = true;
                    Btn_Submit.IsVisible = true;
                    Btn_Submit.Content = Btn_SubmitLabel;
                    return false;
                }
            }
        }

        async Task GetToken()
        {
            // Both outcomes show the refresh button and enable submit. Only a failure shows the
            // error label.
            var result = await DataFromController.ActiveDeactiveController.StartResendingTimer(_card.Id);
            if (result.IsSuccess == false)
            {
                LA_Error.Text = ServerConnections.StaticModel.Message;
                LA_Error.IsVisible = true;
                Btn_Refresh.IsVisible = true;
                Btn_Submit.IsEnabled = true;
            }
            else
            {
                LA_Error.IsVisible = false;
                Btn_Refresh.IsVisible = true;
                Btn_Submit.IsEnabled = true;
            }
        }

        private void Btn_Cancle_Clicked(object sender, EventArgs e)
        {
            // Closes the popup without leaving the page.
            popupnotification.IsOpen = false;
        }
    }
}
