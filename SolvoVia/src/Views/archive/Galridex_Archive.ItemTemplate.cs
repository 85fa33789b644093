/*
 * Builds the row template for the archive list. CreateArchiveItemTemplate gives
 * LoadArchiveItemCell to a DataTemplate as a factory, so a new cell is built for each item the
 * list shows. Each cell is a bordered frame holding a right-to-left grid of caption and value
 * labels. Most labels come from CreateItemLabel, and they read their data by binding to property
 * names on the item. Cells share no state; only the fixed caption texts and layout settings
 * repeat.
 */
using System;
using SolvoVia.Converters;
using SolvoVia.Views.archive;
using DNTPersianUtils.Core;
using FormsControls.Base;
using Newtonsoft.Json;
using NodaTime;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Convert = System.Convert;


namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive : AnimationPage
    {
        private static DataTemplate CreateArchiveItemTemplate()
        {
            // Passing the method group instead of a built cell makes Xamarin.Forms call
            // LoadArchiveItemCell for each cell it creates, so cells never share view instances.
            return new DataTemplate(LoadArchiveItemCell);
        }

        private static ViewCell LoadArchiveItemCell()
        {
            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(5),
                CornerRadius = 5f,
                BorderColor = Color.Gray,
                HasShadow = false
            };
            // The card background comes from the item's CardBackColor, so each row can be coloured
            // by its own data.
            frame.SetBinding(VisualElement.BackgroundColorProperty, "CardBackColor");

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 0, 0, 10),
                RowSpacing = 5,
                FlowDirection = FlowDirection.RightToLeft,
                ColumnSpacing = 10
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var titleLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.DimGray,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Spanning both columns lets the title centre over the whole card, not just one
            // column.
            Grid.SetColumnSpan(titleLabel, 2);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, "TokenTypeCodeName");
            grid.Children.Add(titleLabel);

            // Captions go in column 0 and their values in column 1 of the same row, so each
            // caption lines up with its value.
            var sourceCaption = CreateItemLabel(0, 1, LayoutOptions.Start);
            sourceCaption.Text = "مبدا";
            grid.Children.Add(sourceCaption);

            var sourceValue = CreateItemLabel(1, 1, LayoutOptions.Start);
            sourceValue.SetBinding(Label.TextProperty, "SourceId");
            grid.Children.Add(sourceValue);

            var destinationCaption = CreateItemLabel(0, 2, LayoutOptions.Start);
            // Unlike the source caption, this caption's text is bound, so it can change from item
            // to item.
            destinationCaption.SetBinding(Label.TextProperty, "DestinationLableTxt");
            grid.Children.Add(destinationCaption);

            var destinationValue = CreateItemLabel(1, 2, LayoutOptions.Start);
            destinationValue.SetBinding(Label.TextProperty, "DestinationId");
            grid.Children.Add(destinationValue);

            var priceCaption = CreateItemLabel(0, 3, LayoutOptions.Start);
            priceCaption.Text = "مبلغ";
            grid.Children.Add(priceCaption);

            var priceValue = CreateItemLabel(1, 3, LayoutOptions.Start);
            priceValue.SetBinding(Label.TextProperty, "PricePersian");
            grid.Children.Add(priceValue);

            var confirmLabel = CreateItemLabel(0, 4, LayoutOptions.Start);
            confirmLabel.SetBinding(Label.TextProperty, "ConfirmText");
            // The confirm label takes both its text and its colour from the item, so a status
            // shows through colour as well as words.
            confirmLabel.SetBinding(Label.TextColorProperty, "ConfirmTextColor");
            grid.Children.Add(confirmLabel);

            // End alignment pushes the date to the far side of the value column, away from the
            // confirm text in the same row.
            var dateLabel = CreateItemLabel(1, 4, LayoutOptions.End);
            dateLabel.SetBinding(Label.TextProperty, "PersianDate");
            grid.Children.Add(dateLabel);

            frame.Content = grid;
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Column and row are set as attached properties before the caller adds the label, so its
        /// place is fixed when it joins the grid. Font size, colour and family are the same for
        /// every label made here, while the title label sets its own.
        /// </summary>
        private static Label CreateItemLabel(int column, int row, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                HorizontalOptions = horizontalOptions
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            return label;
        }
    }
}
