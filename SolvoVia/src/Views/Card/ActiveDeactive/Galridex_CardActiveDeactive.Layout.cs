/*
 * Builds a right-to-left card-cancellation page in code. A header sits over a faded background
 * image. Below it, the current card's number and balance are bound from the binding context. A
 * form holds a reason combo box and a submit button. Clicks and reason changes go to handlers
 * attached while the tree is built.
 */
using SolvoVia.Converters;
using FormsControls.Base;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.ActiveDeactive
{
    public partial class Galridex_CardActiveDeactive : AnimationPage
    {
        private SfButton Btn_Home;
        private SfButton Btn_Back;
        private StackLayout CurentCardView;
        private SfButton Btn_Hesab;
        private Label LA_Message;
        private Label LA_Error;
        private SfComboBox Cmb_Reason;
        private Grid Grd_BtnSubmit;
        private SfButton Btn_Submit;
        private Label Btn_SubmitLabel;
        /// <summary>
        /// Starts hidden and not busy, beside Btn_SubmitLabel inside Btn_Submit's content.
        /// </summary>
        private SfBusyIndicator Btn_SubmitIndicator;

        public Galridex_CardActiveDeactive()
		{
			// Builds the whole visual tree and assigns every control field.
			InitializeComponent ();
            // Turns the invariant string into RightToLeft; children that set their own
            // FlowDirection, such as the card number label, keep theirs.
            this.SetValue(FlowDirectionProperty, new FlowDirectionConverter().ConvertFromInvariantString("RightToLeft"));
            // The page draws its own home and back buttons in place of the navigation bar.
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
            this.PageAnimation = new SlidePageAnimation()
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromBottom,
                
            };
        }

        /// <summary>
        /// Builds the page in code; Cmb_Reason starts with no reason chosen, which the submit check
        /// rejects.
        /// </summary>
        private void InitializeComponent()
        {
            var colorConverter = new BooleanToColorConverter();
            Resources = new ResourceDictionary
            {
                { "ColorConverter", colorConverter },
                { "InverseBoolConverter", new InverseBoolConverter() },
                { "FirstValidationErrorConverter", new NameValidationConverter() }
            };

            var headerBackground = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F1F4F6")
            };
            headerBackground.Children.Add(new Frame
            {
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Opacity = 0.5,
                Content = new Image { Source = "HeadBack.jpg", Aspect = Aspect.AspectFill }
            });

            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Header: title with home and back buttons
            var headerGrid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.Children.Add(new Label
            {
                Text = "ابطال کارت",
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = "IranSans-Bold"
            }, 0, 0);

            var headerButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.End
            };
            Btn_Home = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };
            Btn_Home.Clicked += Btn_Home_Clicked;
            Btn_Home.Content = new Label
            {
                FontSize = 25,
                Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                Text = (string)Application.Current.Resources["feather_Home"]
            };
            headerButtons.Children.Add(Btn_Home);
            Btn_Back = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };
            Btn_Back.Clicked += Btn_Back_Clicked;
            Btn_Back.Content = new Label
            {
                FontSize = 25,
                Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                Text = (string)Application.Current.Resources["feather_Back"]
            };
            headerButtons.Children.Add(Btn_Back);
            headerGrid.Children.Add(headerButtons, 1, 0);
            mainLayout.Children.Add(headerGrid);

            var bodyLayout = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Current card: number and balance
            var cardFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            CurentCardView = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft
            };
            Btn_Hesab = new SfButton { FontSize = 12 };
            Btn_Hesab.Clicked += Btn_Hesab_Clicked;
            Btn_Hesab.HorizontalOptions = LayoutOptions.FillAndExpand;
            Btn_Hesab.BackgroundColor = Color.Transparent;

            var cardGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 10
            };
            Grid.SetRow(cardGrid, 0);
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.Children.Add(new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = "Logo.png"
            }, 0, 0);

            var cardNumberLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };
            cardNumberLayout.Children.Add(new Label
            {
                FontSize = 12,
                Text = "شماره کارت",
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            });
            var cardNumberLabel = new Label { FontSize = 12 };
            cardNumberLabel.SetBinding(Label.TextProperty, "CurrentCard.CardNumberText");
            cardNumberLabel.TextColor = Color.Black;
            cardNumberLabel.FlowDirection = FlowDirection.LeftToRight;
            cardNumberLabel.FontFamily = "IranSans-Bold";
            cardNumberLabel.HorizontalOptions = LayoutOptions.Start;
            cardNumberLayout.Children.Add(cardNumberLabel);
            cardGrid.Children.Add(cardNumberLayout, 1, 0);

            cardGrid.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["ButtonIconStyleFeather"],
                TextColor = Color.Black,
                Text = (string)Application.Current.Resources["feather_SmallArrowDown"]
            }, 2, 0);
            Btn_Hesab.Content = cardGrid;
            CurentCardView.Children.Add(Btn_Hesab);

            var balanceGrid = new Grid { HorizontalOptions = LayoutOptions.Fill };
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var balanceTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            balanceTitleLayout.Children.Add(new Label
            {
                Text = "موجودی",
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold"
            });
            balanceGrid.Children.Add(balanceTitleLayout, 1, 0);

            var balanceValueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.End
            };
            balanceValueLayout.Children.Add(new Label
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
            balanceValueLayout.Children.Add(balanceLabel);
            balanceGrid.Children.Add(balanceValueLayout, 2, 0);
            CurentCardView.Children.Add(balanceGrid);
            cardFrame.Content = CurentCardView;
            bodyLayout.Children.Add(cardFrame);

            // Cancellation form
            var formFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            var formLayout = new StackLayout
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
            formLayout.Children.Add(LA_Message);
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
            formLayout.Children.Add(LA_Error);
            var reasonTitle = new Label
            {
                Text = "علت ابطال کارت",
                FontSize = 12
            };
            reasonTitle.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
            reasonTitle.Style = (Style)Application.Current.Resources["EntryLabelStyle"];
            reasonTitle.FontFamily = "IranSans";
            formLayout.Children.Add(reasonTitle);

            Cmb_Reason = new SfComboBox { DisplayMemberPath = "Title" };
            Cmb_Reason.SetBinding(SfComboBox.DataSourceProperty, "ListCardBlockReasonType");
            Cmb_Reason.SelectionChanged += Cmb_Reason_SelectionChanged;
            Cmb_Reason.VerticalOptions = LayoutOptions.Center;
            Cmb_Reason.HeightRequest = 50;
            Cmb_Reason.FontFamily = "IranSans";
            Cmb_Reason.ItemPadding = new Thickness(5, 0);
            Cmb_Reason.BackgroundColor = Color.Transparent;
            Cmb_Reason.IsEditableMode = false;
            Cmb_Reason.ShowClearButton = false;
            Cmb_Reason.ShowBorder = false;
            Cmb_Reason.FlowDirection = FlowDirection.RightToLeft;
            Cmb_Reason.DropDownItemFontFamily = "IranSans";

            var reasonBorder = new SfBorder();
            reasonBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
            reasonBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: colorConverter, converterParameter: "3", source: Cmb_Reason));
            reasonBorder.Style = (Style)Application.Current.Resources["SignUpBorderlessEntryBorderStyle"];
            var reasonGrid = new Grid { Padding = new Thickness(0, 0, 5, 0) };
            reasonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            reasonGrid.Children.Add(Cmb_Reason);
            reasonBorder.Content = reasonGrid;
            formLayout.Children.Add(reasonBorder);

            Grd_BtnSubmit = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            Btn_Submit = new SfButton
            {
                FontSize = 10,
                FontFamily = "IranSans"
            };
            Btn_Submit.Clicked += Btn_Submit_Clicked;
            Btn_Submit.Text = "درخواست رمز یکبار مصرف";
            Btn_Submit.BackgroundColor = Color.Green;
            Btn_Submit.HasShadow = true;
            Btn_Submit.HeightRequest = 40;
            Btn_Submit.WidthRequest = 150;
            Btn_Submit.HorizontalOptions = LayoutOptions.Center;
            Btn_Submit.CornerRadius = new Thickness(20);
            Btn_Submit.TextColor = Color.White;

            var submitContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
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
            submitContent.Children.Add(Btn_SubmitLabel);
            Btn_SubmitIndicator = new SfBusyIndicator
            {
                IsVisible = false,
                IsBusy = false,
                AnimationType = Syncfusion.SfBusyIndicator.XForms.AnimationTypes.Cupertino,
                TextColor = Color.White,
                EnableAnimation = true,
                ViewBoxWidth = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ViewBoxHeight = 30
            };
            submitContent.Children.Add(Btn_SubmitIndicator);
            Btn_Submit.Content = submitContent;
            Grd_BtnSubmit.Children.Add(Btn_Submit);
            formLayout.Children.Add(Grd_BtnSubmit);
            formFrame.Content = formLayout;
            bodyLayout.Children.Add(formFrame);
            mainLayout.Children.Add(bodyLayout);

            var root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(headerBackground, 0, 0);
            root.Children.Add(mainLayout, 0, 0);
            Content = root;
        }
    }
}
