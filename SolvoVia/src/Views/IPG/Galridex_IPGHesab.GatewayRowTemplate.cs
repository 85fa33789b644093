/*
 * Builds in code the view for one list row: a ViewCell with its own name scope, holding a
 * right-to-left stack that wraps a one-row, two-column grid. The grid shows a bank image bound to
 * UrlBankImg and a title label bound to Title, both resolved against the row item set as the
 * cell's binding context. Each call returns a new, independent cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using FormsControls.Base;


namespace SolvoVia.Views.IPG
{
	public partial class Galridex_IPGHesab : AnimationPage
	{
		private sealed partial class HesabItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// A per-cell scope lets every row register "CurentHesabView" without name clashes.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				var curentHesabView = new StackLayout
				{
					BackgroundColor = Color.Transparent,
					VerticalOptions = LayoutOptions.Fill,
					FlowDirection = FlowDirection.RightToLeft
				};
				((INameScope)nameScope).RegisterName("CurentHesabView", curentHesabView);
				// Keeps any StyleId already set; otherwise it takes the registered name.
				if (curentHesabView.StyleId == null)
				{
					curentHesabView.StyleId = "CurentHesabView";
				}

				var grid = new Grid
				{
					HorizontalOptions = LayoutOptions.Fill,
					ColumnSpacing = 5d
				};
				// The 64-unit column leaves margin around the 48-unit image, and the star column
				// gets the remaining width after 5 units of spacing.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(64) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var bankImage = new Image
				{
					HeightRequest = 48d,
					WidthRequest = 48d,
					Aspect = Aspect.AspectFit
				};
				Grid.SetRow(bankImage, 0);
				Grid.SetColumn(bankImage, 0);
				// The binding path must match the item's property name exactly.
				bankImage.SetBinding(Image.SourceProperty, "UrlBankImg");
				grid.Children.Add(bankImage);

				var titleLabel = new Label
				{
					FontSize = 12d,
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Center,
					FlowDirection = FlowDirection.RightToLeft,
					FontFamily = "IranSans"
				};
				Grid.SetRow(titleLabel, 0);
				Grid.SetColumn(titleLabel, 1);
				titleLabel.SetBinding(Label.TextProperty, "Title");
				grid.Children.Add(titleLabel);

				curentHesabView.Children.Add(grid);
				cell.View = curentHesabView;
				return cell;
			}
		}
	}
}
