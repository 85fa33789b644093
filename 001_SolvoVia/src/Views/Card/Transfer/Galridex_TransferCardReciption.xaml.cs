using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using SolvoVia.ViewModels;

using Syncfusion.XForms.PopupLayout;

using SolvoVia.Models;

using SolvoVia.Resources.Classes;
using SolvoVia.TrackingProject;
using SolvoVia.Interface;
using SolvoVia.Models.CustomModels;
using Syncfusion.XForms.ComboBox;

using SolvoVia.Models.ApiModels;
using SolvoVia.Repository;
using SolvoVia.Resources.Assets;

namespace SolvoVia.Views.Card.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_TransferCardReciption : AnimationPage
    {
        /// <summary>
        /// NotificationLayout of Popup
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            // The factory runs once per template instantiation, so each popup gets its own grid,
            // labels and name scope rather than sharing controls.
            return new DataTemplate(() =>
            {
                Grid grid = null;

                Label iconLabel = null;

                grid = new Grid { ColumnSpacing = 5 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameScope = new NameScope();
                // A separate name scope lets the message label be registered by name without
                // clashing with names on the page.
                NameScope.SetNameScope(grid, nameScope);

                iconLabel = new Label()
                {
                    FontSize = 12
                };
                // Both resource lookups cast directly, so a missing or mistyped key in application
                // resources throws when the template is built.
                iconLabel.Style = (Style)Application.Current.Resources["ErrorIconLabelStyle"];
                iconLabel.Text = (string)Application.Current.Resources["Notification"];

                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.HorizontalOptions = LayoutOptions.Center;
                grid.Children.Add(iconLabel, 0, 0);

                Label lbl = new Label() { FontSize = 12, TextColor = Color.Black, Margin = new Thickness(10, 0), Text = "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, FontFamily = "IranSans", };
                ((INameScope)nameScope).RegisterName("Lbl_popupnotification", lbl);
                // StyleId is set only when empty, so an existing identifier is never overwritten.
                if (lbl.StyleId == null)
                {
                    lbl.StyleId = "Lbl_popupnotification";
                }
                // Column 1 is the star column, so the message fills the width left after the
                // 50-unit icon column.
                lbl.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(lbl);

                return grid;
            });
        }
    }
}
