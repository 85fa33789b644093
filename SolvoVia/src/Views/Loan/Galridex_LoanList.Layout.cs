/*
 * Builds the installment-list page entirely in code, as a right-to-left page with no navigation
 * bar that slides in from the top. A single-cell root grid stacks three layers: a popup, a
 * half-transparent header image, and a content grid. The content grid has three rows: a 50-unit
 * title bar with home and back buttons, a 200-unit card bound to the current loan's details, and a
 * remaining-height frame holding three tabbed lists. The controls other members need are kept in
 * fields.
 */
using SolvoVia.Converters;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Syncfusion.XForms.TabView;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_LoanList : AnimationPage
    {
        /// <summary>
        /// Popup whose content comes from LoadNotificationTemplate; it closes when the user taps
        /// outside it.
        /// </summary>
        private SfPopupLayout popupnotification;
        private SfButton Btn_Home;
        private SfButton Btn_Back;
        /// <summary>
        /// Holds Btn_Vam above the seven-row details grid inside the white card in content row 1.
        /// </summary>
        private StackLayout CurentVamView;
        private SfButton Btn_Vam;
        private Frame GhestLists;
        /// <summary>
        /// Wraps the tab view, so the feed-style shimmer covers all three lists together.
        /// </summary>
        private SfShimmer ShimmerMain;

        /// <summary>
        /// The argument is not read, so every call returns the same constant string.
        /// </summary>
        private string ResourceIdGhest(string _ghestRecourceId)
        {
            return "iVBORw0KGgoAAAANSUhEUgAAAGQAAAA8CAMAAABW5rEYAAAALVBMVEVHcEz+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7+/v7////7MokUAAAADnRSTlMABGwE+iDkmTN01MWMRdhDr2IAAAUiSURBVHja7V3LkqMwEOwXAf7/zy4WQofuafVsYOOrfOBhmq5uzfBaBH/m5S8uz/JPjy98/7vy0wt/DVkEwQd8+kNuwIcIIfj0h9zoAWEE36WKDF5eft1oCSIlf9TtXuYtAqb1O28uUOI19dlhprWpzw0xZTQYL2azFxq5bjD42vixhSgL4ZPzA089I5k5noY/ZDnMgdNWWwiVZpgLpQeArUS3eIt/2FKaPhF1riIbd7O6oW4RCmdIkaIoIUXWd7fVzUIaQ1IstyKPq/xet+iogpSSTgTUcqigMTbQCCnSF+K18qTMjxBOTnrdlMAYEoQDyWTiuorh+ogUz71XJZJin0uEFwkUDJEiONrJ1HUTjMgSVykF12zFNkUIVyruSRlMOxDWiFFsURG/3sLKZfjrUnBVVMAVpBNxWYZlXJ0TziEFV+mEG15a9pbv1ogR02QaFjvxlub3OFGNBL5EonjKmLRoDVFcpRPlNMiKjaiVrEvLYQjRWqx+jsZn2cDZzCI8WwHEVOXHy2Qxj3RfsDQVRG8/5xVR9ARZEENo8SqsfZ5WApRb3pcvykOoEU9sXbb+gWVoIQIriFpdEeYmgsNHJtQJDaJWV/S5LOmg+GjxitMQIlmZEfWLbQwxEKFaVxA5kG8EHCkHSRLQTopgqysg3GqLUJfWiMhbARTsKDBHZDx9JtReoAwkKDwU3ABso4sqCCtEDESqgAwSiyKIb2pRD70RRBKEZ/oTi3uEChERdnKApvsOL9Qg3K+ueDXLvjeIKIgEJEFkEQShgnQQSRAuSRAuSRAuSRCej7VvnGh/DIeGaH8OZ4xofw7njGh/DqeNaD/PzhvRPm2ZEe3Tlh3RPm/5Ee3Tlh/RPm35Ee3Tlh/RPm35Ee3Tlh/RPm35Ee3Tlh/RPm39Ee3Xlh/RPm39Ee3Xlh/RPm/5Ee3Tlh/RPm358EdF+n5Q3ov06KG9E+3FQ3o/16qm9G+/V03o336um9G+/V03o336um9G+/V03o336um9G+3V03o326um9G+3V03o326um9G+3V03o326um9G+3V03o326um9G+3V03o326um9G+3V03o326um9G+3V03o326um9G+3V03o326t/5o+U8gyfx2ibcD4PAJkhBuWZpuu+TB+/7R4ATcPeEgUQ8/gQtNUwwKfJyXQwk604veKUpXNS+QzAwiRYAdMYNUFJdj4oTwqIo1Ax13osvLA4FquA6eE9FaECA6Ey7lRCio9Q5THLTcvSZu7vB9XAdPrmIygQErXfncrLyJEJPiNSyIsYgyeFQkWm4CMxBIESf8b1IFFb245dGsW9KbuAiZqgrW3QAl6ILsuxlPktM1t4oqYtFgldCck5JagbHxQXhSx4QVunvCQVAcUYtu+DqI7y9sZXY0nZTMTlEISEEjK4Jep7gov0nnAWDFmiUtk/IBjX7khpTiQaDtHNmME7izxCVUDXVYH3Xnhp5K3OocEJPLB91BTpkEoZU6IBK8MkLKQLxE8ZHlL7ctBgrB+epiXJU5ylt3px6Fi3kQer7SfVgVZ6cEfDgJqpU6ILK9OEIqQKwg/Csl/iiqSVhB6BaXaj1KL9IdPu1GUkNGB/4hMU5SEEEQKQjfPe8zsmpYQeiWlw45/Fh3rFZEipCDIIIQmPfZWDKsILxLSNdPrZalpETFiFRkkEEQaQjfPe86soEFpCLkB0tTm/pKWzFrvbQMDVg8cZBCEGEI3T3vProKBqQh5AZLkE/MkS6o70CAWkmD6ICBUFsBKy7sJbp73yR0FA1IR0gmyOISwUy7eYUoYRm8AYAQ1OS7SyiQW0APKFA+fs3EWFcNS0sJipGpyCAEDHlBcXfgx2O26yKsKFkNI91hskBgGd4g4CBizANyh+slxKOIMU4VaYRA7pF8UvsKvweA4igQ0CFGmSCHEMA9YvEOV8I8egMAIcAvgz+cuJVyDO8QcBBhBjHqANIH7VH4PQAUR4GADjHKBFmEAO4Riy9fhXcIOIgwgxh1AOmD9qj8HoAK4oWtUOQgggxCgoPkPWaWDSsILxLS9VObBak5ERMWIUuRQQhBCE/6zKwaVhBeJKTrpzaL0FIiIiwliSCEIASX4TOzaFhBeJ6QbqdaLU5NCYmwmBSKDEII0nvaZWbVsILwLCHdjrVeoJoWEmExWRQZhBCk71EnqFVIAXEC0S4kaRF6VolKwENrBH4PAMRRIKBDjHJBDiFBdCPEMz6d8Kh0FZV3IbkBqRaD6ICBUFsBKy0MIkVFdLflZsXgvxIoBQ9DFCKDEIAQm+tpK6BVSAFxgtAuJMUDA6F4gGKLCYiYOIEg0hBmRRAmSBqEH4RndlOnhBSQIBCRQohBCED4LMjMpmEJ4VlCup1q9ZGdFhJhMSkUGYQQhGh9Ki8aFhCeJaTbB9cLVNNCIiwmiyKDEIIQ/HSpvGhYQXiWkG4fXC9QTQqJsJgsigxCCEL0qbxoWEF4lpBuH1wvUE0LibCYLIoMQghC9Km8aFhA+BurC6Kt0yWm3wAAAABJRU5ErkJggg==";
        }
        public Galridex_LoanList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Children that share a grid cell draw in the order they are added. The content grid goes
        /// into the root cell last, so it sits above the header image.
        /// </summary>
        private void InitializeComponent()
        {
            object AppResource(string key) => Application.Current.Resources[key];

            Resources = new ResourceDictionary();
            Resources.Add("ColorConverter", new BooleanToColorConverter());
            Resources.Add("InverseBoolConverter", new InverseBoolConverter());
            Resources.Add("FirstValidationErrorConverter", new NameValidationConverter());
            FlowDirection = FlowDirection.RightToLeft;
            NavigationPage.SetHasNavigationBar(this, false);
            PageAnimation = new SlidePageAnimation()
            {
                Duration = AnimationDuration.Medium,
                Subtype = AnimationSubtype.FromTop
            };

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            #region Popup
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
                AutoSizeMode = Syncfusion.XForms.PopupLayout.AutoSizeMode.Width,
                ContentTemplate = new DataTemplate(LoadNotificationTemplate)
            };
            popupnotification.PopupView = popupView;
            rootGrid.Children.Add(popupnotification);
            #endregion

            #region Header Background
            var headerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F1F4F6")
            };
            Grid.SetColumn(headerStack, 0);
            Grid.SetRow(headerStack, 0);
            headerStack.Children.Add(new Frame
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
            });
            rootGrid.Children.Add(headerStack);
            #endregion

            var contentGrid = new Grid
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(contentGrid, 0);
            Grid.SetRow(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            #region Title Bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(titleGrid, 0);
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Label
            {
                Text = "لیست اقساط",
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = "IranSans-Bold"
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var navigationStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(navigationStack, 1);

            Btn_Home = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };
            Btn_Home.Clicked += Btn_Home_Clicked;
            var homeIcon = new Label
            {
                FontSize = 25,
                Style = (Style)AppResource("ButtonHomeAndBackStyleFeather"),
                Text = (string)AppResource("feather_Home")
            };
            Btn_Home.Content = homeIcon;
            navigationStack.Children.Add(Btn_Home);

            Btn_Back = new SfButton
            {
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };
            Btn_Back.Clicked += Btn_Back_Clicked;
            var backIcon = new Label
            {
                FontSize = 25,
                Style = (Style)AppResource("ButtonHomeAndBackStyleFeather"),
                Text = (string)AppResource("feather_Back")
            };
            Btn_Back.Content = backIcon;
            navigationStack.Children.Add(Btn_Back);

            titleGrid.Children.Add(navigationStack);
            contentGrid.Children.Add(titleGrid);
            #endregion

            #region Current Vam
            var vamFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(10),
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            Grid.SetRow(vamFrame, 1);

            CurentVamView = new StackLayout { FlowDirection = FlowDirection.RightToLeft };

            Btn_Vam = new SfButton
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Btn_Vam.Clicked += Btn_Vam_Clicked;

            var vamButtonGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 10
            };
            Grid.SetRow(vamButtonGrid, 0);
            vamButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            vamButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            vamButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            vamButtonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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
            vamButtonGrid.Children.Add(logoImage);

            var vamNumberStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(vamNumberStack, 1);
            vamNumberStack.Children.Add(new Label
            {
                FontSize = 16,
                Text = "شماره وام",
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            });
            var vamNumberLabel = new Label
            {
                FontSize = 16,
                TextColor = Color.DarkRed,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Start
            };
            vamNumberLabel.SetBinding(Label.TextProperty, "CurrentVam.VamID");
            vamNumberStack.Children.Add(vamNumberLabel);
            vamButtonGrid.Children.Add(vamNumberStack);

            var arrowLabel = new Label
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)AppResource("ButtonIconStyleFeather"),
                TextColor = Color.Black,
                Text = (string)AppResource("feather_SmallArrowDown")
            };
            Grid.SetColumn(arrowLabel, 2);
            vamButtonGrid.Children.Add(arrowLabel);

            Btn_Vam.Content = vamButtonGrid;
            CurentVamView.Children.Add(Btn_Vam);

            var detailsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnSpacing = 10
            };
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < 7; i++)
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            void AddDetailRow(int row, string caption, string path, Color valueColor)
            {
                var captionLabel = new Label
                {
                    FontSize = 12,
                    Text = caption,
                    TextColor = Color.Black,
                    FlowDirection = FlowDirection.RightToLeft,
                    FontFamily = "IranSans"
                };
                Grid.SetRow(captionLabel, row);
                Grid.SetColumn(captionLabel, 0);
                detailsGrid.Children.Add(captionLabel);

                var valueLabel = new Label
                {
                    FontSize = 12,
                    TextColor = valueColor,
                    FlowDirection = FlowDirection.RightToLeft,
                    FontFamily = "IranSans-Bold"
                };
                valueLabel.SetBinding(Label.TextProperty, path);
                Grid.SetRow(valueLabel, row);
                Grid.SetColumn(valueLabel, 1);
                detailsGrid.Children.Add(valueLabel);
            }

            AddDetailRow(0, "نام وام گیرنده", "CurrentVam.Name", Color.Black);
            AddDetailRow(1, "مبلغ کل وام", "CurrentVam.TotalPriceText", Color.DarkRed);
            AddDetailRow(2, "تعداد اقساط", "CurrentVam.GhestCount", Color.Black);
            AddDetailRow(3, "تعداد اقساط مانده", "CurrentVam.RemaindGhestCount", Color.Black);
            AddDetailRow(4, "مانده وام", "CurrentVam.MandehText", Color.DarkRed);
            AddDetailRow(5, "مبلغ معوق", "CurrentVam.MablaghMoavaghText", Color.Black);
            AddDetailRow(6, "قسط معوق", "CurrentVam.Moavagh", Color.Black);

            CurentVamView.Children.Add(detailsGrid);
            vamFrame.Content = CurentVamView;
            contentGrid.Children.Add(vamFrame);
            #endregion

            #region Ghest Lists
            GhestLists = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(10),
                HasShadow = true,
                CornerRadius = 5,
                BackgroundColor = Color.White
            };
            Grid.SetRow(GhestLists, 2);

            ShimmerMain = new SfShimmer { Type = ShimmerTypes.Feed };

            var tabView = new SfTabView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                DisplayMode = TabDisplayMode.Text,
                VisibleHeaderCount = 3
            };
            tabView.SetValue(SfTabView.TabHeaderDirectionProperty, TabHeaderDirection.RightToLeft);

            SfTabItem CreateGhestTab(string title, string itemsPath, DataTemplate itemTemplate)
            {
                var listView = new ListView
                {
                    RowHeight = 100,
                    ItemTemplate = itemTemplate
                };
                listView.SetBinding(ListView.ItemsSourceProperty, itemsPath);
                var tabContent = new StackLayout
                {
                    Margin = new Thickness(10),
                    Padding = new Thickness(0, 20, 0, 0)
                };
                tabContent.Children.Add(listView);
                return new SfTabItem
                {
                    Title = title,
                    TitleFontFamily = "IranSans-Bold",
                    Content = tabContent
                };
            }

            tabView.Items.Add(CreateGhestTab("همه", "AllGhestModels",
                new DataTemplate(new InstallmentItemTemplate().LoadDataTemplate)));
            tabView.Items.Add(CreateGhestTab("پرداخت شده", "PayedGhestModels",
                new DataTemplate(new InstallmentItemTemplate().LoadDataTemplate)));
            tabView.Items.Add(CreateGhestTab("پرداخت نشده", "NotPayedGhestModels",
                new DataTemplate(new InstallmentItemTemplate().LoadDataTemplate)));

            var shimmerGrid = new Grid();
            shimmerGrid.Children.Add(tabView);
            ShimmerMain.Content = shimmerGrid;
            GhestLists.Content = ShimmerMain;
            contentGrid.Children.Add(GhestLists);
            #endregion

            rootGrid.Children.Add(contentGrid);
            Content = rootGrid;
        }
        private class TabItemProperties
        {
            /// <summary>
            /// Title text shown on the tab.
            /// </summary>
            public string Title { get; set; }
            public Xamarin.Forms.Color SelectionColor { get; set; }
            public Xamarin.Forms.Color TextColor { get; set; }
            public string FontAttributes { get; set; }
            public string FontFamily { get; set; }
            public Xamarin.Forms.Color Background { get; set; }
            /// <summary>
            /// Font size depends on the runtime platform: 16 on iOS, 13 on any other platform such
            /// as Android.
            /// </summary>
            public double FontSize
            {
                get
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                        return 16;
                    else return 13;
                }
            }
            /// <summary>
            /// Icon size follows the same platform rule: 25 on iOS, 20 on any other platform.
            /// </summary>
            public double IconSize
            {
                get
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                        return 25;
                    else return 20;
                }
            }
            /// <summary>
            /// Colour name kept as a string, separate from the Color-typed TextColor.
            /// </summary>
            public string TextColorName { get; set; }
            public string BackgroundColorName { get; set; }
            public string SelectionColorName { get; set; }
        }
    }
}
