/*
 * Builds a loan card view in code. Its labels bind by property name to whatever BindingContext the
 * returned view gets, since no binding sets a source. LoadLoanCardTemplate stacks eight
 * caption/value rows made by CreateLoanRow. Below them it adds a position strip of three labels
 * from CreatePositionLabel. All of this sits inside a rounded Frame whose background binds to
 * CardColor.
 */
using SolvoVia.ViewModels;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views
{
	public partial class Galridex_MainPage : ContentPage
	{
		/// <summary>
		/// Each call builds a new, separate view tree, so this can serve as a factory that creates
		/// one card per item. If a bound property is renamed, no error is raised and that label
		/// just shows empty text.
		/// </summary>
		private static View LoadLoanCardTemplate()
		{
			var rows = new StackLayout();
			rows.Children.Add(CreateLoanRow("شماره وام", "VamID", Color.DarkRed, 18d, "IranSans-Bold"));
			rows.Children.Add(CreateLoanRow("نام وام گیرنده", "Name", Color.White));
			rows.Children.Add(CreateLoanRow("مبلغ کل وام", "TotalPriceText", Color.DarkRed));
			rows.Children.Add(CreateLoanRow("تعداد اقساط", "GhestCount", Color.White));
			rows.Children.Add(CreateLoanRow("تعداد اقساط مانده", "RemaindGhestCount", Color.White));
			rows.Children.Add(CreateLoanRow("مانده وام", "MandehText", Color.DarkRed));
			rows.Children.Add(CreateLoanRow("مبلغ معوق", "MablaghMoavaghText", Color.DarkRed));
			rows.Children.Add(CreateLoanRow("قسط معوق", "Moavagh", Color.DarkRed));

			// Forcing left-to-right and end alignment keeps the order Count, separator, ID,
			// whatever the page's flow direction is.
			var position = new StackLayout
			{
				Margin = new Thickness(0d, 30d, 0d, 0d),
				Orientation = StackOrientation.Horizontal,
				Spacing = 5d,
				FlowDirection = FlowDirection.LeftToRight,
				HorizontalOptions = LayoutOptions.End
			};
			var countLabel = CreatePositionLabel();
			countLabel.SetBinding(Label.TextProperty, "Count");
			position.Children.Add(countLabel);
			var ofLabel = CreatePositionLabel();
			ofLabel.Text = "از";
			position.Children.Add(ofLabel);
			var idLabel = CreatePositionLabel();
			idLabel.SetBinding(Label.TextProperty, "ID");
			position.Children.Add(idLabel);
			// The strip goes inside rows, so it shares the frame's 270 height request with the
			// eight rows above it.
			rows.Children.Add(position);

			var frame = new Frame
			{
				CornerRadius = 10f,
				Padding = new Thickness(5d),
				WidthRequest = 300d,
				HeightRequest = 270d,
				HorizontalOptions = LayoutOptions.Center,
				Content = rows
			};
			frame.SetBinding(VisualElement.BackgroundColorProperty, "CardColor");

			var root = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center
			};
			root.Children.Add(frame);
			return root;
		}

		/// <summary>
		/// Two equal star columns put the fixed caption in column 0 and the bound value in column
		/// 1. The value uses 14 IranSans unless overridden, as the VamID row does with 18
		/// IranSans-Bold.
		/// </summary>
		private static Grid CreateLoanRow(string caption, string valuePath, Color valueColor, double valueFontSize = 14d, string valueFontFamily = "IranSans")
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var captionLabel = new Label
			{
				FontSize = 14d,
				Text = caption,
				TextColor = Color.White,
				FlowDirection = FlowDirection.RightToLeft,
				FontFamily = "IranSans"
			};
			Grid.SetColumn(captionLabel, 0);
			grid.Children.Add(captionLabel);

			var valueLabel = new Label
			{
				FontSize = valueFontSize,
				TextColor = valueColor,
				FlowDirection = FlowDirection.RightToLeft,
				FontFamily = valueFontFamily
			};
			valueLabel.SetBinding(Label.TextProperty, valuePath);
			Grid.SetColumn(valueLabel, 1);
			grid.Children.Add(valueLabel);

			return grid;
		}

		private static Label CreatePositionLabel()
		{
			return new Label
			{
				FontFamily = "IranSans-Bold",
				FontSize = 12d,
				TextColor = Color.DarkRed
			};
		}
	}
}
