/*
 * Builds in code the view tree for one account card: a centered StackLayout holding a blue,
 * rounded, shadowed Frame whose single Grid shows the account name, account number, balance,
 * withdrawable amount, update date and a counter. The card Grid has no row or column definitions,
 * so every section lands in its one cell and is placed vertically only by its top margin, stepping
 * 10, 40, 80, 120 and 160 units down. Each value label takes its text from a binding path on the
 * current binding context, and the titles beside them are literal text. Each call creates new,
 * unshared controls and returns the root as an object.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolvoVia.ViewModels;
using System.ComponentModel.Design.Serialization;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

using Xamarin.Essentials;
using Syncfusion.SfBusyIndicator.XForms;
using SolvoVia.Converters;
using Syncfusion.XForms.PopupLayout;

namespace SolvoVia.Views
{
    public partial class Galridex_MainPage : ContentPage
    {
        private sealed partial class HesabTemplate
        {
            /// <summary>
            /// Returns the root StackLayout typed as object and caches nothing, so each call yields
            /// a separate tree whose bindings resolve against whatever binding context that tree
            /// later receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new StackLayout()
                {
                    HorizontalOptions=LayoutOptions.Center
                };

                // The fixed 300 by 180 size, minus a padding of 10 on every side, leaves about 280
                // by 160 for the content grid, and the section margins below are laid out in that
                // space.
                var frame = new Frame()
                {
                    CornerRadius=10,
                    Padding=10,
                    WidthRequest=300,
                    HeightRequest=180,
                    HorizontalOptions=LayoutOptions.Center,
                    VerticalOptions=LayoutOptions.Center,
                    HasShadow=true,
                    BackgroundColor=Color.FromHex("#4DACD1")
                };

                // Zero margin and spacing make the children's own top margins the only vertical
                // offsets. With no definitions, every child shares row 0 and column 0 and overlaps
                // the others.
                var cardGrid = new Grid()
                {
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    VerticalOptions=LayoutOptions.FillAndExpand,
                    Margin=new Thickness(0),
                    ColumnSpacing=0,
                    RowSpacing=0
                };

                // account name
                var nameGrid = new Grid()
                {
                    Margin=new Thickness(0,10,10,0),
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                var nameLb = new Label()
                {
                    FontSize=14,
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    FontFamily="IranSans-Bold"
                };
                // Binding paths are plain strings matched by name against properties of the
                // binding context. A path that matches nothing leaves the label empty instead of
                // throwing, so these names must match the bound type exactly.
                nameLb.SetBinding(Label.TextProperty, "Hesabname");
                Grid.SetColumn(nameLb, 0);
                nameGrid.Children.Add(nameLb);
                cardGrid.Children.Add(nameGrid);

                // account number
                var numberGrid = new Grid()
                {
                    Margin=new Thickness(0,40,10,0),
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=GridLength.Star},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                // Only the number uses left-to-right flow, which keeps its digits in their natural
                // order while the title beside it reads right to left.
                var numberLb = new Label()
                {
                    FontSize=14,
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.LeftToRight,
                    FontFamily="IranSans-Bold"
                };
                numberLb.SetBinding(Label.TextProperty, "hesabID");
                // The number goes in column 1 and its title in column 0. With two star columns,
                // each gets half of the grid width: about 280 minus the 10-unit right margin,
                // halved to 135 units.
                Grid.SetColumn(numberLb, 1);
                numberGrid.Children.Add(numberLb);
                var numberTitleLb = new Label()
                {
                    FontSize=14,
                    Text="شماره حساب",
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    FontFamily="IranSans-Bold"
                };
                Grid.SetColumn(numberTitleLb, 0);
                numberGrid.Children.Add(numberTitleLb);
                cardGrid.Children.Add(numberGrid);

                // balance
                var balanceGrid = new Grid()
                {
                    Margin=new Thickness(0,80,10,0),
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=GridLength.Star},
                        new ColumnDefinition{Width=new GridLength(150)}
                    }
                };
                // The value sits in the fixed 150-unit column 1 and the title in column 0, which
                // takes the rest: roughly 280 minus the 10-unit right margin minus 150, or 120
                // units.
                var balanceLb = new Label()
                {
                    FontSize=14,
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    HorizontalOptions=LayoutOptions.End,
                    FontFamily="IranSans-Bold"
                };
                balanceLb.SetBinding(Label.TextProperty, "MojodiText");
                Grid.SetColumn(balanceLb, 1);
                balanceGrid.Children.Add(balanceLb);
                // End on the value and Start on the title push the two labels toward opposite
                // edges of their columns.
                var balanceTitleLb = new Label()
                {
                    FontSize=14,
                    Text=" موجودی",
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    HorizontalOptions=LayoutOptions.Start,
                    FontFamily="IranSans-Bold"
                };
                Grid.SetColumn(balanceTitleLb, 0);
                balanceGrid.Children.Add(balanceTitleLb);
                cardGrid.Children.Add(balanceGrid);

                // withdrawable amount
                var withdrawGrid = new Grid()
                {
                    Margin=new Thickness(0,120,10,0),
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=GridLength.Star},
                        new ColumnDefinition{Width=new GridLength(150)}
                    }
                };
                // This row repeats the balance row's layout 40 units lower, so the two value
                // columns, both 150 units wide, line up under each other.
                var withdrawLb = new Label()
                {
                    FontSize=14,
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    HorizontalOptions=LayoutOptions.End,
                    FontFamily="IranSans-Bold"
                };
                withdrawLb.SetBinding(Label.TextProperty, "bardashtText");
                Grid.SetColumn(withdrawLb, 1);
                withdrawGrid.Children.Add(withdrawLb);
                var withdrawTitleLb = new Label()
                {
                    FontSize=14,
                    Text=" قابل برداشت",
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    HorizontalOptions=LayoutOptions.Start,
                    FontFamily="IranSans-Bold"
                };
                Grid.SetColumn(withdrawTitleLb, 0);
                withdrawGrid.Children.Add(withdrawTitleLb);
                cardGrid.Children.Add(withdrawGrid);

                // update date
                var updateGrid = new Grid()
                {
                    Margin=new Thickness(10,160,10,0),
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=GridLength.Star},
                        new ColumnDefinition{Width=GridLength.Star}
                    }
                };
                // This row uses a smaller 12-point font and is the only row with a left inset of
                // 10. Its top offset of 160 equals the counter's, so the two share the same band
                // at the bottom of the card.
                var updateTitleLb = new Label()
                {
                    FontSize=12,
                    Text="تاریخ به روز رسانی",
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.RightToLeft,
                    FontFamily="IranSans-Bold"
                };
                Grid.SetColumn(updateTitleLb, 0);
                updateGrid.Children.Add(updateTitleLb);
                var updateLb = new Label()
                {
                    FontSize=12,
                    TextColor=Color.White,
                    FlowDirection=FlowDirection.LeftToRight,
                    FontFamily="IranSans-Bold"
                };
                updateLb.SetBinding(Label.TextProperty, "BerozresaniText");
                Grid.SetColumn(updateLb, 1);
                updateGrid.Children.Add(updateLb);
                cardGrid.Children.Add(updateGrid);

                // card counter
                var countStack = new StackLayout()
                {
                    Margin=new Thickness(0,160,0,0),
                    Orientation=StackOrientation.Horizontal,
                    Spacing=5,
                    FlowDirection=FlowDirection.LeftToRight,
                    HorizontalOptions=LayoutOptions.CenterAndExpand
                };
                // The stack is forced to left-to-right order, so its children read Count, the
                // fixed joining word, then ID, whatever the surrounding flow direction.
                // CenterAndExpand centers the group across the card width.
                var countLb = new Label()
                {
                    FontFamily="IranSans-Bold",
                    FontSize=12,
                    TextColor=Color.DarkRed
                };
                countLb.SetBinding(Label.TextProperty, "Count");
                countStack.Children.Add(countLb);
                var ofLb = new Label()
                {
                    FontFamily="IranSans-Bold",
                    FontSize=12,
                    TextColor=Color.DarkRed,
                    Text="از"
                };
                countStack.Children.Add(ofLb);
                var idLb = new Label()
                {
                    FontFamily="IranSans-Bold",
                    FontSize=12,
                    TextColor=Color.DarkRed
                };
                idLb.SetBinding(Label.TextProperty, "ID");
                countStack.Children.Add(idLb);
                // The counter is added after the update row, so it draws above that row where they
                // overlap at the same 160-unit offset.
                cardGrid.Children.Add(countStack);

                // A Frame holds a single child, so the whole card is built in cardGrid first and
                // attached here.
                frame.Content=cardGrid;
                // The outer StackLayout only centers the fixed-width frame horizontally inside
                // whatever container hosts the returned view.
                root.Children.Add(frame);
                return root;
            }
        }
    }
}
