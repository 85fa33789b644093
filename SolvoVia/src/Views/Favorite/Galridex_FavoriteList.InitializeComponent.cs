/*
 * Builds the favorites page in code: four popups, a header image, and three tabbed favorite lists
 * inside a shimmer.
 */
using System;
using System.Collections.Generic;
using SolvoVia.Converters;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList : AnimationPage
    {
        /// <summary>
        /// StaticResource looks in page resources first, then application resources, and throws
        /// KeyNotFoundException when neither has the key.
        /// </summary>
        private void InitializeComponent()
        {
            var pageAnimation = new SlidePageAnimation();
            var resourceDictionary = new ResourceDictionary();
            var rootGrid = new Grid();

            var notificationView = new PopupView();
            var notificationPopup = new SfPopupLayout();
            var chooseActionView = new PopupView();
            var chooseActionPopup = new SfPopupLayout();
            var confirmDeleteView = new PopupView();
            var confirmDeletePopup = new SfPopupLayout();
            var editView = new PopupView();
            var editPopup = new SfPopupLayout();

            var headerBackground = new StackLayout();
            var headerFrame = new Frame();
            var headerImage = new Image();

            var mainGrid = new Grid();
            var titleGrid = new Grid();
            var titleLabel = new Label();
            var buttonsStack = new StackLayout();
            var addButton = new SfButton();
            var addContent = new StackLayout();
            var addLabel = new Label();
            var addIcon = new Label();
            var backButton = new SfButton();
            var backIcon = new Label();

            var favoriteFrame = new Frame();
            var shimmer = new SfShimmer();
            var tabGrid = new Grid();
            var favoriteTab = new SfTabView();
            var cardTab = new SfTabItem();
            var cardStack = new StackLayout();
            var cardList = new ListView();
            var accountTab = new SfTabItem();
            var accountStack = new StackLayout();
            var accountList = new ListView();
            var shebaTab = new SfTabItem();
            var shebaStack = new StackLayout();
            var shebaList = new ListView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            void RegisterName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            object StaticResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            RegisterName("popupnotification", notificationPopup);
            RegisterName("popUpChooseAction", chooseActionPopup);
            RegisterName("PopupnoComfirmDelete", confirmDeletePopup);
            RegisterName("popUpEdit", editPopup);
            RegisterName("Btn_AddFavorite", addButton);
            RegisterName("Btn_Back", backButton);
            RegisterName("FavoriteLists", favoriteFrame);
            RegisterName("ShimmerMain", shimmer);
            RegisterName("ListCardFavorite", cardList);
            RegisterName("ListHesabFavorite", accountList);
            RegisterName("ListShebaFavorite", shebaList);

            popupnotification = notificationPopup;
            popUpChooseAction = chooseActionPopup;
            PopupnoComfirmDelete = confirmDeletePopup;
            popUpEdit = editPopup;
            Btn_AddFavorite = addButton;
            Btn_Back = backButton;
            FavoriteLists = favoriteFrame;
            ShimmerMain = shimmer;
            ListCardFavorite = cardList;
            ListHesabFavorite = accountList;
            ListShebaFavorite = shebaList;

            Resources = resourceDictionary;
            resourceDictionary.Add("ColorConverter", new BooleanToColorConverter());
            resourceDictionary.Add("InverseBoolConverter", new InverseBoolConverter());
            resourceDictionary.Add("FirstValidationErrorConverter", new NameValidationConverter());
            FlowDirection = FlowDirection.RightToLeft;
            NavigationPage.SetHasNavigationBar(this, false);
            pageAnimation.Duration = AnimationDuration.Medium;
            pageAnimation.Subtype = AnimationSubtype.FromTop;
            SetValue(PageAnimationProperty, pageAnimation);

            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            notificationPopup.StaysOpen = false;
            notificationPopup.OverlayMode = OverlayMode.Transparent;
            notificationView.ShowCloseButton = false;
            notificationView.AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Fade;
            notificationView.ShowHeader = false;
            notificationView.ShowFooter = false;
            notificationView.AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Height;
            notificationPopup.PopupView = notificationView;
            rootGrid.Children.Add(notificationPopup);

            chooseActionPopup.StaysOpen = false;
            chooseActionPopup.OverlayMode = OverlayMode.Transparent;
            chooseActionView.ShowCloseButton = false;
            chooseActionView.AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Fade;
            chooseActionView.ShowHeader = false;
            chooseActionView.ShowFooter = false;
            chooseActionView.AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Height;
            chooseActionView.ContentTemplate = new DataTemplate(LoadChooseActionTemplate);
            chooseActionPopup.PopupView = chooseActionView;
            rootGrid.Children.Add(chooseActionPopup);

            confirmDeletePopup.StaysOpen = false;
            confirmDeletePopup.OverlayMode = OverlayMode.Transparent;
            confirmDeleteView.ShowCloseButton = false;
            confirmDeleteView.AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Zoom;
            confirmDeleteView.ShowHeader = false;
            confirmDeleteView.ShowFooter = false;
            confirmDeleteView.AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Height;
            Popup_Delete = confirmDeleteView;
            InitializePopupDelete();
            confirmDeletePopup.PopupView = confirmDeleteView;
            rootGrid.Children.Add(confirmDeletePopup);

            editPopup.StaysOpen = false;
            editPopup.OverlayMode = OverlayMode.Transparent;
            editView.ShowCloseButton = false;
            editView.AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Fade;
            editView.ShowHeader = false;
            editView.ShowFooter = false;
            editView.AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Height;
            editView.ContentTemplate = new DataTemplate(new EditPopupTemplate { root = this }.LoadDataTemplate);
            editPopup.PopupView = editView;
            rootGrid.Children.Add(editPopup);

            headerBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerBackground.VerticalOptions = LayoutOptions.FillAndExpand;
            headerBackground.BackgroundColor = new Color(0.9450980424880981, 0.95686274766922, 0.9647058844566345, 1);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetRow(headerBackground, 0);
            headerFrame.HeightRequest = 200;
            headerFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerFrame.Padding = new Thickness(0);
            headerFrame.Opacity = 0.5;
            headerImage.Source = ImageSource.FromFile("HeadBack.jpg");
            headerImage.Aspect = Aspect.AspectFill;
            headerFrame.Content = headerImage;
            headerBackground.Children.Add(headerFrame);
            rootGrid.Children.Add(headerBackground);

            mainGrid.Margin = new Thickness(20, 0, 20, 0);
            mainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            Grid.SetColumn(mainGrid, 0);
            Grid.SetRow(mainGrid, 0);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRow(titleGrid, 0);
            titleGrid.Margin = new Thickness(10, 10, 10, 10);
            titleGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            titleLabel.Text = "برگزیده ها";
            Grid.SetColumn(titleLabel, 0);
            titleLabel.TextColor = Color.White;
            titleLabel.FontSize = 16;
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            titleLabel.FontFamily = "IranSans-Bold";
            titleGrid.Children.Add(titleLabel);

            buttonsStack.Orientation = StackOrientation.Horizontal;
            buttonsStack.Spacing = 10;
            Grid.SetColumn(buttonsStack, 1);
            buttonsStack.HorizontalOptions = LayoutOptions.End;

            addButton.VerticalOptions = LayoutOptions.Center;
            addButton.Clicked += Btn_AddFavorite_Clicked;
            addButton.CornerRadius = new Thickness(5);
            addButton.BackgroundColor = new Color(0, 0.6509804129600525, 0.5764706134796143, 1);
            addButton.Padding = new Thickness(5);
            addContent.Orientation = StackOrientation.Horizontal;
            addContent.Spacing = 5;
            addLabel.FontSize = 12;
            addLabel.Text = "اضافه کردن";
            addLabel.FontFamily = "IranSans-Bold";
            addLabel.TextColor = Color.White;
            addContent.Children.Add(addLabel);
            addIcon.FontSize = 12;
            addIcon.Style = (Style)StaticResource("ButtonHomeAndBackStyleFeather");
            addIcon.TextColor = Color.White;
            addIcon.Text = (string)StaticResource("feather_Plus");
            addContent.Children.Add(addIcon);
            addButton.Content = addContent;
            buttonsStack.Children.Add(addButton);

            backButton.Clicked += Btn_Back_Clicked;
            backButton.VerticalOptions = LayoutOptions.Center;
            backButton.FontSize = 16;
            backButton.BackgroundColor = Color.Transparent;
            backButton.Padding = new Thickness(0);
            backIcon.FontSize = 25;
            backIcon.Style = (Style)StaticResource("ButtonHomeAndBackStyleFeather");
            backIcon.Text = (string)StaticResource("feather_Back");
            backButton.Content = backIcon;
            buttonsStack.Children.Add(backButton);
            titleGrid.Children.Add(buttonsStack);
            mainGrid.Children.Add(titleGrid);

            Grid.SetRow(favoriteFrame, 1);
            favoriteFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            favoriteFrame.HorizontalOptions = LayoutOptions.Fill;
            favoriteFrame.Margin = new Thickness(0, 10, 0, 0);
            favoriteFrame.Padding = new Thickness(10);
            favoriteFrame.HasShadow = true;
            favoriteFrame.CornerRadius = 5;
            favoriteFrame.BackgroundColor = Color.White;
            shimmer.Type = ShimmerTypes.Feed;
            favoriteTab.TabHeaderDirection = TabHeaderDirection.RightToLeft;
            favoriteTab.HorizontalOptions = LayoutOptions.FillAndExpand;
            favoriteTab.DisplayMode = TabDisplayMode.Text;
            favoriteTab.VisibleHeaderCount = 3;

            cardTab.Title = "کارت ها";
            cardTab.TitleFontFamily = "IranSans-Bold";
            cardStack.Margin = new Thickness(10);
            cardStack.Padding = new Thickness(0, 20, 0, 0);
            cardList.RowHeight = 80;
            cardList.SelectionMode = ListViewSelectionMode.None;
            cardList.ItemTemplate = new DataTemplate(LoadFavoriteItemTemplate);
            cardStack.Children.Add(cardList);
            cardTab.Content = cardStack;
            favoriteTab.Items.Add(cardTab);

            accountTab.Title = "حساب ها";
            accountTab.TitleFontFamily = "IranSans-Bold";
            accountStack.Margin = new Thickness(10);
            accountStack.Padding = new Thickness(0, 20, 0, 0);
            accountList.RowHeight = 80;
            accountList.SelectionMode = ListViewSelectionMode.None;
            accountList.SetBinding(ListView.ItemsSourceProperty, "HesabFavoriteModels");
            accountList.ItemTemplate = new DataTemplate(LoadFavoriteItemTemplate);
            accountStack.Children.Add(accountList);
            accountTab.Content = accountStack;
            favoriteTab.Items.Add(accountTab);

            shebaTab.Title = "شباها";
            shebaTab.TitleFontFamily = "IranSans-Bold";
            shebaStack.Margin = new Thickness(10);
            shebaStack.Padding = new Thickness(0, 20, 0, 0);
            shebaList.RowHeight = 80;
            shebaList.SelectionMode = ListViewSelectionMode.None;
            shebaList.SetBinding(ListView.ItemsSourceProperty, "ShebaFavoriteModels");
            shebaList.ItemTemplate = new DataTemplate(LoadFavoriteItemTemplate);
            shebaStack.Children.Add(shebaList);
            shebaTab.Content = shebaStack;
            favoriteTab.Items.Add(shebaTab);

            tabGrid.Children.Add(favoriteTab);
            shimmer.Content = tabGrid;
            favoriteFrame.Content = shimmer;
            mainGrid.Children.Add(favoriteFrame);
            rootGrid.Children.Add(mainGrid);
            Content = rootGrid;
        }
    }
}
