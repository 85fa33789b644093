/*
 * Builds, in code, one list cell for a single loan installment: a ViewCell whose view is a
 * bordered white Frame holding a right-to-left StackLayout with three grids stacked top to bottom.
 * LoadDataTemplate creates every element fresh on each call, so each cell gets its own view tree
 * and name scope and shares nothing with other cells. The first grid pairs a fixed caption with
 * the bound ID. The second shows SaresidDateText and StatusText side by side. The third pairs two
 * captions with PriceText and SanadPriceText. Every shown value comes from a binding on the cell's
 * BindingContext, so the data item must expose those property names.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SolvoVia.Views.Loan
{
public partial class Galridex_LoanList : global::FormsControls.Base.AnimationPage
{
		private sealed partial class InstallmentItemTemplate
		{
			/// <summary>
			/// Returns the finished ViewCell typed as object. Its bindings stay unresolved until a
			/// BindingContext is set. The steps below only create and configure elements, and the
			/// Frame is attached as the cell's View at the very end.
			/// </summary>
			internal object LoadDataTemplate ()
				{
					// Create the root element
								global::Xamarin.Forms.ViewCell __rootElement = new global::Xamarin.Forms.ViewCell ();
					// A new name scope per call keeps registered names local to one cell, so every
					// cell can register the same name without clashing.
					global::Xamarin.Forms.Internals.INameScope __nameScope = new global::Xamarin.Forms.Internals.NameScope ();
					// Attaching the scope to the root element lets name lookups that start inside
					// this cell find the StackLayout registered below.
					global::Xamarin.Forms.Internals.NameScope.SetNameScope (__rootElement, __nameScope);

					// Create any child elements and assign their properties and events
					global::Xamarin.Forms.StackLayout __stackLayout = new global::Xamarin.Forms.StackLayout ();
					// Register the child element with its name if it has one
					if (__stackLayout.StyleId == null)
						__stackLayout.StyleId = "CurentHesabView";
					// Registers the StackLayout under the same string used for its StyleId.
					// Registering one name twice in a single scope throws, so each call depends on
					// having its own new scope.
					__nameScope.RegisterName ("CurentHesabView", __stackLayout);
					// RightToLeft is inherited by the grids and labels inside. Column 0 of each
					// grid therefore sits at the right edge, so captions in column 0 come first in
					// reading order and their values appear to their left.
					__stackLayout.SetValue (global::Xamarin.Forms.VisualElement.FlowDirectionProperty, new global::Xamarin.Forms.FlowDirectionConverter ().ConvertFromInvariantString ("RightToLeft"));
					
					// The Frame is the visible card: a white fill, a gray outline, corners rounded
					// by 5 units and no shadow.
					global::Xamarin.Forms.Frame __fmBase = new global::Xamarin.Forms.Frame ();
					__fmBase.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.White);
					__fmBase.SetValue (global::Xamarin.Forms.Frame.HasShadowProperty, false);
					__fmBase.SetValue (global::Xamarin.Forms.Frame.BorderColorProperty, global::Xamarin.Forms.Color.Gray);
					__fmBase.SetValue (global::Xamarin.Forms.Frame.CornerRadiusProperty, 5f);
					// Padding of 10 on every side keeps the text away from the border.
					__fmBase.SetValue (global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness (10, 10, 10, 10));
					// Only the bottom margin is set. Consecutive cells are therefore separated by
					// a 10-unit gap, while Fill stretches the card across the available width.
					__fmBase.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (0, 0, 0, 10));
					__fmBase.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
					// First section of the card: a caption and the installment identifier, with 10
					// units between the two columns.
					global::Xamarin.Forms.Grid __grDetail = new global::Xamarin.Forms.Grid ();
					__grDetail.SetValue (global::Xamarin.Forms.Grid.ColumnSpacingProperty, 10d);
					__grDetail.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
					global::Xamarin.Forms.ColumnDefinition __ColumnDefinition1 = new global::Xamarin.Forms.ColumnDefinition ();
					// "auto" sizes column 0 to its widest child, and the "*" column takes what
					// remains. For a 300-unit grid with an 80-unit caption, the value column gets
					// 300 − 80 − 10 = 210.
					__ColumnDefinition1.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("auto"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grDetail.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__ColumnDefinition1);
					global::Xamarin.Forms.ColumnDefinition __ColumnDefinition2 = new global::Xamarin.Forms.ColumnDefinition ();
					__ColumnDefinition2.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grDetail.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__ColumnDefinition2);
					// This single star row takes the grid's full height.
					global::Xamarin.Forms.RowDefinition __RowDefinition1 = new global::Xamarin.Forms.RowDefinition ();
					__RowDefinition1.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)__grDetail.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add (__RowDefinition1);
					// Fixed caption in column 0, row 0; its text is constant, not bound.
					global::Xamarin.Forms.Label __lblNumberGhest_Details= new global::Xamarin.Forms.Label ();
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Label.TextProperty, "شماره قسط");
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					// Captions use the regular font family and every bound value uses the bold
					// one, which sets data apart from labels.
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans");
					// FontSizeConverter parses the invariant string "12" into the size 12.0, the
					// same size used by every label in the cell.
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblNumberGhest_Details.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail.Children).Add (__lblNumberGhest_Details);
					global::Xamarin.Forms.Label __lblNumberGhest_DetailsBind= new global::Xamarin.Forms.Label ();
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
					// The path "ID" resolves against the BindingContext inherited from the cell.
					// If the item raises property-change notifications for ID, the text follows
					// them.
					__lblNumberGhest_DetailsBind.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("ID"));
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblNumberGhest_DetailsBind.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail.Children).Add (__lblNumberGhest_DetailsBind);
					// The order of adds to the StackLayout is the on-screen order from top to
					// bottom: this grid first, then the date/status grid, then the amount grid.
					__stackLayout.Children.Add (__grDetail);
					global::Xamarin.Forms.Grid __grdetailDiv = new global::Xamarin.Forms.Grid ();
					// The converter parses "*,*" into two star columns of equal width, separated
					// by the grid's default column spacing. No RowDefinitions are added, so the
					// grid uses one implicit row.
					__grdetailDiv.SetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter ().ConvertFromInvariantString ("*,*"));
					// Each value in this grid sits in its own horizontal StackLayout. Grid.Column
					// is set on the wrapper and not on the label, because the grid positions only
					// its direct children.
					global::Xamarin.Forms.StackLayout __stackSaresidDateText = new global::Xamarin.Forms.StackLayout ();
					__stackSaresidDateText.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
					__stackSaresidDateText.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
					global::Xamarin.Forms.Label __lblSaresidDateText= new global::Xamarin.Forms.Label ();
					__lblSaresidDateText.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					// Shows SaresidDateText as the item provides it. No converter or format is
					// applied, so the item must supply display-ready text.
					__lblSaresidDateText.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("SaresidDateText"));
					__lblSaresidDateText.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblSaresidDateText.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
					__lblSaresidDateText.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblSaresidDateText.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					__stackSaresidDateText.Children.Add (__lblSaresidDateText);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grdetailDiv.Children).Add (__stackSaresidDateText);
					// Column 1 wrapper for the status text; with right-to-left flow it occupies
					// the left half.
					global::Xamarin.Forms.StackLayout __stackStatusText = new global::Xamarin.Forms.StackLayout ();
					__stackStatusText.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
					__stackStatusText.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
					global::Xamarin.Forms.Label __lblStatusText= new global::Xamarin.Forms.Label ();
					__lblStatusText.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					// StatusText is bound the same way and has no caption beside it.
					__lblStatusText.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("StatusText"));
					__lblStatusText.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblStatusText.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
					__lblStatusText.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblStatusText.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					__stackStatusText.Children.Add (__lblStatusText);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grdetailDiv.Children).Add (__stackStatusText);
					// Adds the second grid below the first.
					__stackLayout.Children.Add (__grdetailDiv);
					// The third grid repeats the first one's auto/star columns and 10-unit spacing
					// but has two rows, one per caption/value pair.
					global::Xamarin.Forms.Grid __grDetail2 = new global::Xamarin.Forms.Grid ();
					__grDetail2.SetValue (global::Xamarin.Forms.Grid.ColumnSpacingProperty, 10d);
					__grDetail2.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
					global::Xamarin.Forms.ColumnDefinition __ColumnDefinition3 = new global::Xamarin.Forms.ColumnDefinition ();
					__ColumnDefinition3.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("auto"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grDetail2.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__ColumnDefinition3);
					global::Xamarin.Forms.ColumnDefinition __ColumnDefinition4 = new global::Xamarin.Forms.ColumnDefinition ();
					__ColumnDefinition4.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grDetail2.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__ColumnDefinition4);
					// Two star rows split the grid's height equally, with one caption and its
					// value in each.
					global::Xamarin.Forms.RowDefinition __RowDefinition2 = new global::Xamarin.Forms.RowDefinition ();
					__RowDefinition2.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)__grDetail2.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add (__RowDefinition2);
					global::Xamarin.Forms.RowDefinition __RowDefinition3 = new global::Xamarin.Forms.RowDefinition ();
					__RowDefinition3.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
					((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)__grDetail2.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add (__RowDefinition3);
					// Row 0 caption for the amount; the value beside it is bound to PriceText.
					global::Xamarin.Forms.Label __lblAmount_Details= new global::Xamarin.Forms.Label ();
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Label.TextProperty, "مبلغ");
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans");
					__lblAmount_Details.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblAmount_Details.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail2.Children).Add (__lblAmount_Details);
					global::Xamarin.Forms.Label __lblAmount_DetailsBind= new global::Xamarin.Forms.Label ();
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
					// PriceText is shown without a converter, so any number formatting must be
					// done by the item.
					__lblAmount_DetailsBind.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("PriceText"));
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblAmount_DetailsBind.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail2.Children).Add (__lblAmount_DetailsBind);
					// Row 1 caption. The auto column widens to the wider of the two captions in
					// column 0, so both values in column 1 start at the same edge.
					global::Xamarin.Forms.Label __lblPaymentAmount_Details= new global::Xamarin.Forms.Label ();
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Label.TextProperty, "مبلغ پرداختی");
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans");
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblPaymentAmount_Details.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail2.Children).Add (__lblPaymentAmount_Details);
					global::Xamarin.Forms.Label __lblPaymentAmount_DetailsBind= new global::Xamarin.Forms.Label ();
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
					// SanadPriceText fills row 1, column 1, beside the second caption.
					__lblPaymentAmount_DetailsBind.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding ("SanadPriceText"));
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("12"));
					__lblPaymentAmount_DetailsBind.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
					((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)__grDetail2.Children).Add (__lblPaymentAmount_DetailsBind);
					// Adds the last grid, completing the three sections of the StackLayout.
					__stackLayout.Children.Add (__grDetail2);
					// The StackLayout becomes the Frame's only content, so the Frame's padding and
					// border enclose all three grids.
					__fmBase.SetValue (global::Xamarin.Forms.ContentView.ContentProperty, __stackLayout);
					// A ViewCell shows a single View, so assigning the Frame makes the card the
					// cell's whole visual.
					__rootElement.View = __fmBase;
					// The cell is returned with no BindingContext; all five bindings resolve once
					// one is set on the cell.
					return __rootElement;}
		}
}
}
