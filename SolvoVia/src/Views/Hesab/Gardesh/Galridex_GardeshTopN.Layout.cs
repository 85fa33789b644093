/*
 * Builds the right-to-left page in code, with a popup, a header, home and back buttons, a bound
 * account card and a shimmer-wrapped list bound to GardeshModels.
 */
using SolvoVia.Converters;
using SolvoVia.Helper;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    public partial class Galridex_GardeshTopN : FormsControls.Base.AnimationPage
    {
        SfPopupLayout popupnotification;
        SfButton Btn_Home, Btn_Back;
        StackLayout CurentHesabView;
        SfShimmer ShimmerMain;
        ListView Gardesh;

        /// <summary>
        /// Assigns every field declared above and sets Content last, so those fields are null until
        /// this runs.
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
            SetValue(AnimationPage.PageAnimationProperty, new SlidePageAnimation
            {
                Duration = AnimationDuration.Long,
                Subtype = AnimationSubtype.FromTop
            });

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Notification popup
            popupnotification = new SfPopupLayout
            {
                StaysOpen = false,
                OverlayMode = Syncfusion.XForms.PopupLayout.OverlayMode.Transparent
            };
            var popupView = new PopupView
            {
                ShowCloseButton = false,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Fade,
                ShowHeader = false,
                ShowFooter = false,
                AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Height
            };
            popupView.ContentTemplate = CreateNotificationTemplate();
            popupnotification.PopupView = popupView;
            rootGrid.Children.Add(popupnotification);

            // Header background
            var headerBackground = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(241, 244, 246)
            };
            Grid.SetColumn(headerBackground, 0);
            Grid.SetRow(headerBackground, 0);
            var headerFrame = new Frame
            {
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Opacity = 0.5,
                Content = new Image
                {
                    Source = ImageSource.FromFile("HeadBack.jpg"),
                    Aspect = Aspect.AspectFill
                }
            };
            headerBackground.Children.Add(headerFrame);
            rootGrid.Children.Add(headerBackground);

            var mainStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(mainStack, 0);
            Grid.SetRow(mainStack, 0);

            // Title bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10),
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Label
            {
                Text = "گردش حساب",
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = "IranSans-Bold"
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var navigationButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(navigationButtons, 1);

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
            navigationButtons.Children.Add(Btn_Home);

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
            navigationButtons.Children.Add(Btn_Back);

            titleGrid.Children.Add(navigationButtons);
            mainStack.Children.Add(titleGrid);

            var contentStack = new StackLayout
            {
                Margin = new Thickness(20, 10, 20, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Current account card
            var accountFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 100,
                Padding = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.White
            };

            CurentHesabView = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft
            };

            var accountGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 10
            };
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            accountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var logoImage = new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("Logo.png")
            };
            Grid.SetColumn(logoImage, 0);
            accountGrid.Children.Add(logoImage);

            var accountInfo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(accountInfo, 1);

            var accountNumberRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            accountNumberRow.Children.Add(new Label
            {
                FontSize = 12,
                Text = "شماره حساب ",
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            });
            var accountNumberLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            accountNumberLabel.SetBinding(Label.TextProperty, "hesabID");
            accountNumberRow.Children.Add(accountNumberLabel);
            accountInfo.Children.Add(accountNumberRow);

            var accountNameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var accountNameLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            accountNameLabel.SetBinding(Label.TextProperty, "Hesabname");
            accountNameRow.Children.Add(accountNameLabel);
            accountInfo.Children.Add(accountNameRow);

            accountGrid.Children.Add(accountInfo);
            CurentHesabView.Children.Add(accountGrid);

            // Balance row
            var balanceGrid = new Grid { HorizontalOptions = LayoutOptions.Fill };
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            balanceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var balanceCaption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(balanceCaption, 1);
            balanceCaption.Children.Add(new Label
            {
                Text = "موجودی",
                FontSize = 12,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold"
            });
            balanceGrid.Children.Add(balanceCaption);

            var balanceValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(balanceValue, 2);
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
            balanceLabel.SetBinding(Label.TextProperty, new Binding("Mojodi", stringFormat: "{0:N0}"));
            balanceValue.Children.Add(balanceLabel);
            balanceGrid.Children.Add(balanceValue);
            CurentHesabView.Children.Add(balanceGrid);

            // Withdrawable row
            var withdrawableGrid = new Grid { HorizontalOptions = LayoutOptions.Fill };
            withdrawableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            withdrawableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            withdrawableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var withdrawableCaption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(withdrawableCaption, 1);
            withdrawableCaption.Children.Add(new Label
            {
                Text = "قابل برداشت",
                FontSize = 10,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold"
            });
            withdrawableGrid.Children.Add(withdrawableCaption);

            var withdrawableValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(withdrawableValue, 2);
            withdrawableValue.Children.Add(new Label
            {
                FontFamily = "IranSans",
                FontSize = 12,
                TextColor = Color.DarkGray,
                Text = "ریال"
            });
            var withdrawableLabel = new Label
            {
                TextColor = Color.Green,
                FontSize = 12,
                FontFamily = "IranSans-Bold"
            };
            withdrawableLabel.SetBinding(Label.TextProperty, new Binding("bardasht", stringFormat: "{0:N0}"));
            withdrawableValue.Children.Add(withdrawableLabel);
            withdrawableGrid.Children.Add(withdrawableValue);
            CurentHesabView.Children.Add(withdrawableGrid);

            accountFrame.Content = CurentHesabView;
            contentStack.Children.Add(accountFrame);

            // Transaction list
            var listFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White
            };

            ShimmerMain = new SfShimmer { Type = ShimmerTypes.Feed };

            Gardesh = new ListView { RowHeight = 100 };
            Gardesh.SetBinding(ListView.ItemsSourceProperty, "GardeshModels");
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new TransactionItemTemplate
            {
                parentValues = new object[] { itemTemplate, Gardesh, ShimmerMain, listFrame, contentStack, mainStack, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            Gardesh.ItemTemplate = itemTemplate;

            ShimmerMain.Content = Gardesh;
            listFrame.Content = ShimmerMain;
            contentStack.Children.Add(listFrame);
            mainStack.Children.Add(contentStack);
            rootGrid.Children.Add(mainStack);

            Content = rootGrid;
        }
    }
}
