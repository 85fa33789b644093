/*
 * Builds in code the view for one card item: a fixed-size rounded frame with a background image
 * and an overlay of labels. The labels get their text, colors, margins and visibility by binding
 * to property paths on whatever object becomes the view's BindingContext. LoadDataTemplate builds
 * a new tree of controls on each call, so no control is shared between two items. The only shared
 * setup is the name scope attached to the returned root, which registers the card number label
 * under a fixed name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Views
{
    public partial class Galridex_MainPage : ContentPage
    {
        private sealed partial class CardTemplate
        {
            /// <summary>
            /// Returns the root StackLayout as object. Every binding below uses a plain string
            /// path, so a mistyped path is not a compile error and that property simply keeps its
            /// default value.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Added as the first child of cardGrid, so it is drawn beneath the label overlay;
                // AspectFill scales it to cover the whole card and crops whatever overflows.
                var cardImage = new Image
                {
                    Aspect = Aspect.AspectFill
                };
                cardImage.SetBinding(Image.SourceProperty, "CardImageName");

                // The label is set to LeftToRight on its own, so the card number keeps its reading
                // order even if the page around it flows right to left.
                var cardNumberLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 20d,
                    FlowDirection = FlowDirection.LeftToRight,
                    FontFamily = "IranSans-Bold"
                };
                cardNumberLabel.SetBinding(Label.TextProperty, "CardNumberText");
                // The margin comes from the item rather than being fixed here, because contentGrid
                // overlaps all its children and the item's margin alone sets where the number sits
                // vertically.
                cardNumberLabel.SetBinding(View.MarginProperty, "CardNumber_Margin");
                cardNumberLabel.SetBinding(Label.TextColorProperty, "CardNumber_TextColor");

                // Empty for an active card; a blocked card shows its status and reason above the number.
                var cardStatusLabel = new Label
                {
                    Margin = new Thickness(10.0d, 35.0d, 10.0d, 0.0d),
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 15d,
                    TextColor = Color.DarkRed,
                    FontFamily = "IranSans-Bold"
                };
                cardStatusLabel.SetBinding(Label.TextProperty, "CardStatusText");

                // The ID, its caption and the account type name all bind the same
                // HesabTypeName_TextColor path, so the whole account row changes color together.
                var hesabIdLabel = new Label
                {
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold"
                };
                hesabIdLabel.SetBinding(Label.TextProperty, "HesabID");
                hesabIdLabel.SetBinding(Label.TextColorProperty, "HesabTypeName_TextColor");

                var hesabCaptionLabel = new Label
                {
                    FontSize = 12d,
                    Text = "شماره حساب ",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold"
                };
                hesabCaptionLabel.SetBinding(Label.TextColorProperty, "HesabTypeName_TextColor");

                // With LeftToRight flow, hesabIdLabel is laid out before the caption, and the
                // 3-unit spacing keeps the two close.
                var hesabNumberStack = new StackLayout
                {
                    Spacing = 3d,
                    Orientation = StackOrientation.Horizontal,
                    FlowDirection = FlowDirection.LeftToRight,
                    Children =
                    {
                        hesabIdLabel,
                        hesabCaptionLabel
                    }
                };
                // Goes in the second of hesabGrid's two equal columns, and hesabTypeStack goes in
                // the first, so the row is split between the number and the type name.
                Grid.SetColumn(hesabNumberStack, 1);

                var hesabTypeNameLabel = new Label
                {
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold"
                };
                hesabTypeNameLabel.SetBinding(Label.TextProperty, "HesabTypeName");
                hesabTypeNameLabel.SetBinding(Label.TextColorProperty, "HesabTypeName_TextColor");

                var hesabTypeStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Children =
                    {
                        hesabTypeNameLabel
                    }
                };
                Grid.SetColumn(hesabTypeStack, 0);

                // Two Star columns split the width left after the bound margin in half. For
                // example, 330 units of width give each column 165.
                var hesabGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children =
                    {
                        hesabNumberStack,
                        hesabTypeStack
                    }
                };
                // When HesabTypeName_Visible is false, the whole row is hidden: the number, its
                // caption and the type name.
                hesabGrid.SetBinding(VisualElement.IsVisibleProperty, "HesabTypeName_Visible");
                hesabGrid.SetBinding(View.MarginProperty, "HesabTypeName_Margin");

                var mojodiCaptionLabel = new Label
                {
                    FontSize = 15d,
                    Text = " قابل برداشت",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "IranSans-Bold"
                };
                // The caption fills column 0 aligned to its start, and mojodiLabel is aligned to
                // the end of column 1, which pushes the caption and the value to opposite sides of
                // the card.
                Grid.SetColumn(mojodiCaptionLabel, 0);
                mojodiCaptionLabel.SetBinding(Label.TextColorProperty, "Mojodi_TextColor");

                var mojodiLabel = new Label
                {
                    FontSize = 15d,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.End,
                    FontFamily = "IranSans-Bold"
                };
                mojodiLabel.SetBinding(Label.TextProperty, "MojodiText");
                Grid.SetColumn(mojodiLabel, 1);
                mojodiLabel.SetBinding(Label.TextColorProperty, "Mojodi_TextColor");

                // Fill lets the row take the height it is given. Its position within the card
                // still comes only from the bound Mojodi_Margin.
                var mojodiGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Fill,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children =
                    {
                        mojodiCaptionLabel,
                        mojodiLabel
                    }
                };
                mojodiGrid.SetBinding(View.MarginProperty, "Mojodi_Margin");

                // The caption is set RightToLeft while the date value beside it is LeftToRight, so
                // each part keeps the reading order of its own text.
                var refreshDateCaptionLabel = new Label
                {
                    FontSize = 10d,
                    Text = "تاریخ به روز رسانی",
                    FlowDirection = FlowDirection.RightToLeft,
                    FontFamily = "IranSans-Bold"
                };
                Grid.SetColumn(refreshDateCaptionLabel, 0);
                refreshDateCaptionLabel.SetBinding(Label.TextColorProperty, "RefreshDate_TextColor");

                var refreshDateLabel = new Label
                {
                    FontSize = 10d,
                    FlowDirection = FlowDirection.LeftToRight,
                    FontFamily = "IranSans-Bold"
                };
                // The text is bound as given. Any date formatting has to happen in the bound
                // BerozresaniText value.
                refreshDateLabel.SetBinding(Label.TextProperty, "BerozresaniText");
                Grid.SetColumn(refreshDateLabel, 1);
                refreshDateLabel.SetBinding(Label.TextColorProperty, "RefreshDate_TextColor");

                var refreshDateGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children =
                    {
                        refreshDateCaptionLabel,
                        refreshDateLabel
                    }
                };
                refreshDateGrid.SetBinding(View.MarginProperty, "RefreshDate_Margin");

                // Count, the fixed word in ofLabel and ID together form one position line. All
                // three use the same fixed dark red color and are not bound to any color property.
                var countLabel = new Label
                {
                    FontFamily = "IranSans-Bold",
                    FontSize = 12d,
                    TextColor = Color.DarkRed
                };
                countLabel.SetBinding(Label.TextProperty, "Count");

                var ofLabel = new Label
                {
                    FontFamily = "IranSans-Bold",
                    FontSize = 12d,
                    TextColor = Color.DarkRed,
                    Text = "از"
                };

                var idLabel = new Label
                {
                    FontFamily = "IranSans-Bold",
                    FontSize = 12d,
                    TextColor = Color.DarkRed
                };
                idLabel.SetBinding(Label.TextProperty, "ID");

                // This is the only overlay element with a fixed margin instead of a bound one. Its
                // top margin of 180 inside a 220-high frame puts it in the lowest 40 units of the
                // card.
                var positionStack = new StackLayout
                {
                    Margin = new Thickness(0.0d, 180.0d, 0.0d, 0.0d),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d,
                    FlowDirection = FlowDirection.LeftToRight,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        countLabel,
                        ofLabel,
                        idLabel
                    }
                };

                // This grid has no row or column definitions, so all six children share the
                // single cell and are drawn over one another. Their vertical placement comes only
                // from the bound Margin properties and the fixed top margin on positionStack.
                // Removing those margins stacks everything at the top.
                var contentGrid = new Grid
                {
                    Children =
                    {
                        cardNumberLabel,
                        cardStatusLabel,
                        hesabGrid,
                        mojodiGrid,
                        refreshDateGrid,
                        positionStack
                    }
                };

                // This grid also has no row or column definitions, so the image and contentGrid
                // share one cell. Their order in Children makes the image the bottom layer.
                var cardGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0.0d),
                    ColumnSpacing = 0.0d,
                    RowSpacing = 0.0d,
                    Children =
                    {
                        cardImage,
                        contentGrid
                    }
                };

                // The size is fixed at 350 by 220, so the bound margins above are worked out
                // against this size. With Padding at zero the image reaches the frame edges, and
                // the top margin of 20 separates consecutive cards.
                var cardFrame = new Frame
                {
                    Margin = new Thickness(0.0d, 20.0d, 0.0d, 0.0d),
                    Padding = new Thickness(0.0d),
                    CornerRadius = 10f,
                    BackgroundColor = new Color(0.3019607961177826d, 0.6745098233222961d, 0.8117647171020508d, 1.0d),
                    WidthRequest = 350.0d,
                    HeightRequest = 220.0d,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = true,
                    Content = cardGrid
                };

                // Wrapping the fixed-width frame in a centered StackLayout keeps the card centered
                // horizontally in its space instead of stretching.
                var root = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        cardFrame
                    }
                };

                // Each call attaches a new name scope to its own root, so every card can register
                // the same name without clashing with other cards.
                var nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);
                ((INameScope)nameScope).RegisterName("CardView_CardNumber", cardNumberLabel);
                // StyleId gets the same name only when it is still null, so a value that has
                // already been set is kept.
                if (cardNumberLabel.StyleId == null)
                {
                    cardNumberLabel.StyleId = "CardView_CardNumber";
                }

                // The caller gets a complete, independent tree. Its BindingContext is not set
                // here, so the bindings have no values until a context is assigned.
                return root;
            }
        }
    }
}
