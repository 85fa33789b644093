/*
 * Builds in code the content of an installment-payment popup error row. The row is a two-column
 * grid holding an icon label and a fixed message label. The icon's style and text come from
 * resource lookups that search the supplied parent elements first and then the application's
 * resources. A second nested template only holds parent values and a page reference.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SolvoVia.Views.IPG
{
	public partial class Galridex_IPGInstallmentPaymentMain : global::FormsControls.Base.AnimationPage
	{
		
		private sealed partial class HesabErrorTemplate
		{
			internal object[] parentValues;

			/// <summary>
			/// Each call returns a new Grid with its own NameScope, so the message label can be
			/// found by name within that grid only.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var __Grid2 = new Grid { ColumnSpacing = 5 };
				var nameScope = new global::Xamarin.Forms.Internals.NameScope();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(__Grid2, nameScope);

				var lbl_popupnotification_Hesab = new Label();
				((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", lbl_popupnotification_Hesab);
				// StyleId is set only when it is still null, so any existing value is kept.
				if (lbl_popupnotification_Hesab.StyleId == null)
					lbl_popupnotification_Hesab.StyleId = "Lbl_popupnotification_Hesab";

				// Column 0 is fixed at 50 units for the icon, and the star column gives the
				// message all remaining width.
				__Grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				__Grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var __Label1 = new Label
				{
					FontSize = 12,
					Style = (Style)FindResource("ErrorIconLabelStyle"),
					Text = (string)FindResource("Notification"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(__Label1, 0);
				__Grid2.Children.Add(__Label1);

				lbl_popupnotification_Hesab.FontSize = 12;
				lbl_popupnotification_Hesab.TextColor = Color.Black;
				Grid.SetColumn(lbl_popupnotification_Hesab, 1);
				lbl_popupnotification_Hesab.Margin = new Thickness(10.0, 0.0);
				lbl_popupnotification_Hesab.FontFamily = "IranSans";
				lbl_popupnotification_Hesab.Text = "شماره حساب وارده شده صحیح نمی باشد";
				lbl_popupnotification_Hesab.HorizontalTextAlignment = TextAlignment.Center;
				lbl_popupnotification_Hesab.VerticalTextAlignment = TextAlignment.Center;
				__Grid2.Children.Add(lbl_popupnotification_Hesab);
				return __Grid2;
			}

			/// <summary>
			/// The first parent whose Resources holds the key wins, so nearer parents override
			/// app-wide values. A key found nowhere throws, which makes LoadDataTemplate fail.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// Null entries and entries that are not a VisualElement fail the pattern
						// match and are skipped.
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
		
		private sealed partial class BankRowTemplate
		{
			internal object[] parentValues;
			
			internal global::SolvoVia.Views.IPG.Galridex_IPGInstallmentPaymentMain root;
			
			public BankRowTemplate ()
			{
			}
		}
	}
}
