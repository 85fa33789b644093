/*
 * Builds a two-column notification row with an icon label styled from resources in a fixed 50-unit
 * column and a centered, hard-coded message label in a star column. Resource values are looked up
 * by key, first in the page's own resources and then in the application's, and the lookup throws
 * if neither has the key.
 */
#region Using
using System.Collections.Generic;
using Xamarin.Forms;

#endregion

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaMain
    {
        #region Method
        private Grid LoadDataTemplate()
        {
            #region Grid_notif
            // Column 0 stays at 50 units so the icon keeps its width, and the star column gives
            // all remaining width to the message.
            Grid Grid_notif = new Grid { ColumnSpacing = 5 };
            Grid_notif.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            Grid_notif.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The cast to Style throws if the key holds another type, while the "as string"
            // conversion for Text yields null instead.
            Label Lbl_popupnotification_Icon = new Label()
            {
                FontSize = 12,
                Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
                Text = FindStaticResource("Notification") as string,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            Grid.SetColumn(Lbl_popupnotification_Icon, 0);
            Grid_notif.Children.Add(Lbl_popupnotification_Icon);
            Label Lbl_popupnotification_Hesab = new Label
            {
                FontSize = 12,
                TextColor = Color.Black,
                Margin = new Thickness(10, 0, 10, 0),
                FontFamily = "IranSans",
                Text = "شماره حساب وارده شده صحیح نمی باشد",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "Lbl_popupnotification_Hesab",
            };
            Grid.SetColumn(Lbl_popupnotification_Hesab, 1);
            Grid_notif.Children.Add(Lbl_popupnotification_Hesab);
            #endregion
            return Grid_notif;
        }

        /// <summary>
        /// Page resources win over application resources for the same key, and a key missing from
        /// both throws KeyNotFoundException instead of returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
                return value;
            // These null checks let the lookup fall through to the exception when there is no
            // current application or it has no resources.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
        #endregion
    }
}
