/*
 * Builds the main page's notification template for when fingerprint login is turned off: an icon
 * in a fixed 50-unit column beside a centered message filling the remaining width. Icon style and
 * text come from a resource lookup that checks the page first, then the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
	public partial class Galridex_MainPage : ContentPage
	{
		/// <summary>
		/// قالب پیام غیر فعال شدن ورود با اثر انگشت
		/// </summary>
		private DataTemplate CreateFingerPrintDeActiveNotificationTemplate()
		{
			// The factory runs once per instantiation, so each shown notification gets its own
			// controls.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnSpacing = 5
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var iconLabel = new Label
				{
					Style = (Style)FindStaticResource("ErrorIconLabelStyle"),
					Text = (string)FindStaticResource("Notification"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(iconLabel, 0);
				grid.Children.Add(iconLabel);

				var messageLabel = new Label
				{
					StyleId = "Lbl_popupnotificationFingerPrintDeActive",
					TextColor = Color.Black,
					Margin = new Thickness(10, 0),
					FontFamily = "IranSans",
					Text = "ورود با اثر انگشت با موفقیت غیر فعال شد",
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn(messageLabel, 1);
				grid.Children.Add(messageLabel);

				// Each grid gets its own name scope, so repeated instances can register the same
				// label name without clashing.
				var nameScope = new NameScope();
				NameScope.SetNameScope(grid, nameScope);
				((INameScope)nameScope).RegisterName("Lbl_popupnotificationFingerPrintDeActive", messageLabel);

				return grid;
			});
		}

		private object FindStaticResource(string key)
		{
			// A missing key returns null, which leaves the icon label's Style or Text unset.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
