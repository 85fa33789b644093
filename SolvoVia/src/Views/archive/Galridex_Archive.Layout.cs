/*
 * Builds the archive page in code: a faded header image behind a three-row grid of header buttons,
 * a combo box bound to ListArchiveType, and a shimmer-wrapped card list.
 */
using SolvoVia.Converters;
using FormsControls.Base;
using NodaTime;
using NodaTime.Extensions;
using RestSharp;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive : AnimationPage
    {
        /// <summary>
        /// The same BooleanToColorConverter instance is put in Resources and also drives the combo
        /// border's focus color binding.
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
            FlowDirection = FlowDirection.RightToLeft;
            NavigationPage.SetHasNavigationBar(this, false);
            PageAnimation = new SlidePageAnimation
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromTop
            };

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerBackground = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F1F4F6")
            };
            Grid.SetColumn(headerBackground, 0);
            Grid.SetRow(headerBackground, 0);
            headerBackground.Children.Add(new Frame
            {
                HeightRequest = 250,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Opacity = 0.5,
                Content = new Image
                {
                    Source = "HeadBack.jpg",
                    Aspect = Aspect.AspectFill
                }
            });
            rootGrid.Children.Add(headerBackground);

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(mainGrid, 0);
            Grid.SetRow(mainGrid, 0);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(130) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerGrid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            popSearch = new SfPopupLayout
            {
                StaysOpen = false,
                OverlayMode = OverlayMode.Transparent
            };
            popSearch.Opening += popSearch_Opening;
            var searchPopupView = new PopupView
            {
                ShowCloseButton = false,
                AnimationMode = AnimationMode.Fade,
                ShowHeader = false,
                ShowFooter = false,
                AutoSizeMode = AutoSizeMode.Height
            };
            var searchPopupTemplate = new SearchPopupTemplate
            {
                root = this
            };
            var searchTemplate = new DataTemplate(searchPopupTemplate.LoadDataTemplate);
            searchPopupTemplate.parentValues = new object[] { searchTemplate, searchPopupView, popSearch, headerGrid, mainGrid, rootGrid, this };
            searchPopupView.ContentTemplate = searchTemplate;
            popSearch.PopupView = searchPopupView;
            headerGrid.Children.Add(popSearch);

            var titleLabel = new Label
            {
                Text = "بایگانی",
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = "IranSans-Bold"
            };
            Grid.SetColumn(titleLabel, 0);
            headerGrid.Children.Add(titleLabel);

            var buttonsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(buttonsStack, 1);

            Btn_Search = new SfButton
            {
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(5),
                BackgroundColor = Color.FromHex("#00A693"),
                Padding = new Thickness(5)
            };
            Btn_Search.Clicked += Btn_Search_Clicked;
            var searchContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            searchContent.Children.Add(new Label
            {
                FontSize = 12,
                Text = "جستجو",
                FontFamily = "IranSans-Bold",
                TextColor = Color.White
            });
            searchContent.Children.Add(new Label
            {
                FontSize = 12,
                Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                TextColor = Color.White,
                Text = (string)Application.Current.Resources["feather_Serach"]
            });
            Btn_Search.Content = searchContent;
            buttonsStack.Children.Add(Btn_Search);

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
            buttonsStack.Children.Add(Btn_Home);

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
            buttonsStack.Children.Add(Btn_Back);

            headerGrid.Children.Add(buttonsStack);
            mainGrid.Children.Add(headerGrid);

            var typeFrame = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10, 10, 10, 0),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            Grid.SetRow(typeFrame, 1);

            ST_ComboBox = new StackLayout
            {
                Margin = new Thickness(10, 5, 10, 0),
                Spacing = 5
            };
            ST_ComboBox.Children.Add(new Label
            {
                FontSize = 16,
                Text = "نوع تراکنش",
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold"
            });

            var comboBorder = new SfBorder
            {
                BackgroundColor = Color.Transparent
            };

            CMB_Type = new SfComboBox
            {
                FontFamily = "IranSans",
                HeightRequest = 50,
                ShowBorder = false,
                SelectedIndex = 0,
                MultiSelectMode = MultiSelectMode.Token,
                DisplayMemberPath = "Title"
            };
            CMB_Type.SetBinding(SfComboBox.DataSourceProperty, new Binding("ListArchiveType"));
            CMB_Type.SelectionChanged += CMB_Type_SelectionChanged;

            comboBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: colorConverter, converterParameter: "3", source: CMB_Type));
            comboBorder.Style = (Style)Application.Current.Resources["ComboBorderlessEntryBorderStyle"];
            comboBorder.Content = CMB_Type;
            ST_ComboBox.Children.Add(comboBorder);
            typeFrame.Content = ST_ComboBox;
            mainGrid.Children.Add(typeFrame);

            FavoriteLists = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10, 5, 10, 0),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            Grid.SetRow(FavoriteLists, 2);

            ShimmerMain = new SfShimmer
            {
                IsActive = false,
                Type = ShimmerTypes.Feed
            };

            var listGrid = new Grid();
            var listStack = new StackLayout
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0, 20, 0, 0)
            };

            ListArchiveCard = new ListView
            {
                RowHeight = 150,
                SelectionMode = ListViewSelectionMode.Single
            };
            ListArchiveCard.ItemSelected += ListArchiveCard_ItemSelected;
            var archiveCardTemplate = new ArchiveCardTemplate
            {
                root = this
            };
            var cardTemplate = new DataTemplate(archiveCardTemplate.LoadDataTemplate);
            archiveCardTemplate.parentValues = new object[] { cardTemplate, ListArchiveCard, listStack, listGrid, ShimmerMain, FavoriteLists, mainGrid, rootGrid, this };
            ListArchiveCard.ItemTemplate = cardTemplate;

            listStack.Children.Add(ListArchiveCard);
            listGrid.Children.Add(listStack);
            ShimmerMain.Content = listGrid;
            FavoriteLists.Content = ShimmerMain;
            mainGrid.Children.Add(FavoriteLists);

            rootGrid.Children.Add(mainGrid);
            Content = rootGrid;
        }
    }
}
