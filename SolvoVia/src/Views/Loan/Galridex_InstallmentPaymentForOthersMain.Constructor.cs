/*
 * Builds this page and a reusable error row for account-number validation. The constructor loads
 * the XAML and then runs page setup. A template factory lays out an icon label and a message label
 * in a two-column grid. Both labels take their style and icon text from a resource lookup that
 * checks the page first and then the application. Each created grid registers the message label in
 * its own name scope.
 */
using SolvoVia.ViewModels.Loan;
using NodaTime;
using Plugin.DeviceInfo;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentForOthersMain : FormsControls.Base.AnimationPage
    {
        public Galridex_InstallmentPaymentForOthersMain()
        {
            InitializeComponent();
            // InitializeComponent must run first so the controls declared in XAML exist when setup
            // uses them.
            InitPage();
        }

        void SfButton_Toggle(Object sender, EventArgs e)
        {
        }

        private DataTemplate CreateAccountNumberErrorTemplate()
        {
            // The factory runs on every instantiation, so each use gets its own grid, labels and
            // name scope.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5
                };
                // Column 0 is fixed at 50 units for the icon; column 1 takes the remaining width
                // for the message.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // If a key is missing, FindStaticResource returns null, so the label gets no style
                // or no text.
                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = FindStaticResource("ErrorIconLabelStyle") as Style,
                    Text = FindStaticResource("Notification") as string,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var Lbl_popupnotification_Hesab = new Label
                {
                    StyleId = "Lbl_popupnotification_Hesab",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "شماره حساب وارده شده صحیح نمی باشد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(Lbl_popupnotification_Hesab, 1);
                grid.Children.Add(Lbl_popupnotification_Hesab);

                // Each grid gets a fresh scope, so registering the same name in many instances
                // never collides.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", Lbl_popupnotification_Hesab);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key hides an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
