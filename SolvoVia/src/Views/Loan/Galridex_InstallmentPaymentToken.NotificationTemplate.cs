/*
 * Builds a popup notification template for the loan installment payment page, made of an icon and
 * a fixed message, with the icon's style and text looked up by resource key. The template factory
 * calls FindStaticResource, which checks the page's own resources before the application's and
 * returns null when neither has the key. In that case the labels get no style or text instead of
 * failing.
 */
using Syncfusion.SfGauge.XForms;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.ComboBox;
using SolvoVia.Controls;
using Syncfusion.XForms.PopupLayout;
using SolvoVia.ViewModels;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentToken : AnimationPage
    {
        public Galridex_InstallmentPaymentToken()
        {
            InitializeComponent();
           
        }

        private DataTemplate CreatePopupNotificationTemplate()
        {
            // This lambda runs each time the template is instantiated, so every popup gets its own
            // grid and labels rather than sharing one visual tree.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // Column 0 is fixed at 50 units for the icon, and column 1 takes all the remaining
                // width for the message.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                    Text = (string)FindStaticResource("Notification"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var popupNotificationLabel = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "موجودی حساب شما به روز رسانی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(popupNotificationLabel, 1);
                grid.Children.Add(popupNotificationLabel);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page-level entries win, so a key defined both here and in the application resolves
            // to the page's value.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
