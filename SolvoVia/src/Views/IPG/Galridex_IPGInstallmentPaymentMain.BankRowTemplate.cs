/*
 * Builds the row template for a bank list: each row shows a bank logo beside its title in a
 * right-to-left grid. Both views are bound to each item's UrlBankImg and Title.
 */
using System.Net.NetworkInformation;
using SolvoVia.Converters;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.IPG
{
    public partial class Galridex_IPGInstallmentPaymentMain : AnimationPage
    {
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once per row, so every row gets its own views; a view can have only
            // one parent.
            var datatmp = new DataTemplate(() =>
            {
                var bankImage = new Image { HeightRequest = 48 , WidthRequest = 48, Aspect = Aspect.AspectFit };
                Grid.SetRow(bankImage, 0);
                Grid.SetColumn(bankImage, 0);
                // The path is resolved against each row's item, so the item must expose
                // UrlBankImg.
                bankImage.SetBinding(Image.SourceProperty, "UrlBankImg");

                var titleLabel = new Label { FontSize = 12, TextColor = Color.Black, HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Center, FlowDirection = FlowDirection.RightToLeft, FontFamily = "IranSans"};
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty, "Title");

                // Right-to-left flow passes down to the grid, so column 0, a fixed 64 units wide
                // holding the 48-unit logo, sits on the right. The title takes the rest.
                var CurentHesabView = new StackLayout { StyleId = "CurentHesabView", BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.Fill, FlowDirection = FlowDirection.RightToLeft, Children = {
                    new Grid { HorizontalOptions = LayoutOptions.Fill, ColumnSpacing = 5, ColumnDefinitions = {new ColumnDefinition { Width = new GridLength(64 , GridUnitType.Absolute)}, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}},
                    RowDefinitions = {new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}},
                    Children = { bankImage, titleLabel }}
                } };

                // List templates must yield a cell, so the layout is wrapped in a ViewCell.
                return new ViewCell {View = CurentHesabView};
            });

            return datatmp;

        }   // END--LoadDataTemplate()

    }
}
