/*
 * Builds, on each call, the content for a notification template: a Grid with two columns holding
 * two labels, an icon-style label in a fixed-width column and a message label filling the rest.
 * LoadDataTemplate is the only method. It creates every element first and registers each with
 * VisualDiagnostics so tooling can map it back to its markup position. It then sets properties,
 * resolves two static resources for the first label's style and text, and adds the labels in order
 * before returning the grid. parentValues must be set before the call, because its Length is read
 * without a check.
 */
#pragma warning disable 1591

namespace SolvoVia.Views.archive {
	using global::System;
	using global::System.Threading.Tasks;
	using global::System.Reflection;
	using global::System.Windows.Input;
	using global::System.Collections.Generic;
	using global::FormsControls.Base;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	using global::Syncfusion.XForms.PopupLayout;
	using global::Syncfusion.XForms.TabView;
	using global::Syncfusion.XForms.Buttons;
	using global::Syncfusion.XForms.Border;
	using global::SolvoVia.Converters;
	using global::Syncfusion.SfBusyIndicator.XForms;
	
	public partial class Galridex_Archive_TransferCardReciption : global::FormsControls.Base.AnimationPage {

		private sealed partial class NotificationTemplate {

			/// <summary>
			/// Chain of ancestor objects from the enclosing page. Every resource lookup below
			/// appends it after the label and the grid, so lookups walk outward from the element.
			/// It must not be null.
			/// </summary>
			internal object[] parentValues;
			/// <summary>
			/// Returns a new Grid each time, so every item shown with this template gets its own
			/// elements and name scope. The return type is object because DataTemplate factories
			/// return object.
			/// </summary>
			internal object LoadDataTemplate() {

				global::Xamarin.Forms.ColumnDefinition __column1;
				#line 33 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Column 0. Its width is set later to an absolute 50 units, once the grid exists.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__column1 = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 33, 42);
				
				#line default

				global::Xamarin.Forms.ColumnDefinition __column2;
				#line 34 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__column2 = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 34, 42);
				
				#line default

				global::Xamarin.Forms.Xaml.StaticResourceExtension __ext4;
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Extension for the first label's Style. Its Key is assigned only after the
				// font-size provider is built, and it is evaluated once when the Style is set.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ext4 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 36, 59);
				
				#line default

				global::Xamarin.Forms.Xaml.StaticResourceExtension __ext5;
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Second extension on the same markup element, later keyed for the first label's
				// Text.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__ext5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 36, 104);
				
				#line default

				global::Xamarin.Forms.Label __label1;
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Icon-style label that goes in column 0.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__label1 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 36, 38);
				
				#line default

				global::Xamarin.Forms.Label __label2;
				#line 37 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Message label that goes in column 1. It is the only element given a name.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__label2 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 37, 38);
				
				#line default

				global::Xamarin.Forms.Grid __grid1;
				#line 31 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Root of the template. It is created after its children but before any property
				// is set, because every provider below needs it as the parent target.
				Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__grid1 = new global::Xamarin.Forms.Grid(), new global::System.Uri("Views\\archive\\Galridex_Archive_TransferCardReciption.xaml" + ";assembly=" + "SolvoVia", global::System.UriKind.RelativeOrAbsolute), 31, 34);
				
				#line default
				// A fresh scope per call keeps "Lbl_popupnotification" unique within each instance
				// rather than clashing across list items or with the page.
				var __nameScope = new global::Xamarin.Forms.Internals.NameScope();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(__grid1, __nameScope);
				((global::Xamarin.Forms.Internals.INameScope)__nameScope).RegisterName("Lbl_popupnotification", __label2);
				// Keeps any StyleId already present; otherwise it matches the registered name, so
				// both refer to the same label.
				if (__label2.StyleId == null) {
					__label2.StyleId = "Lbl_popupnotification";
				}
				// A gap of 5 units between the two columns.
				__grid1.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 5d);
				// "50" converts to an absolute GridLength of 50, so the icon column does not grow
				// with its content.
				__column1.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50"));
				#line 33 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grid1.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__column1);
				// "*" converts to a star length of 1, so column 1 takes whatever width remains
				// after 50 plus the 5 spacing.
				__column2.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
				#line 34 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)__grid1.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (__column2);
				// Target chain for the first label's font size: slot 0 is the label, slot 1 is the
				// grid, and slots 2 onward copy parentValues. With three parent values the array
				// has length 5.
				var __ProvideValueTargetpropertyAndValuesArray2 = new object [ this.parentValues.Length + 2 ];
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// The copy starts at index 2 so the two slots filled next are not overwritten.
				global::System.Array.Copy (this.parentValues, 0, __ProvideValueTargetpropertyAndValuesArray2, 2, this.parentValues.Length );
				__ProvideValueTargetpropertyAndValuesArray2 [0] = __label1;
				__ProvideValueTargetpropertyAndValuesArray2 [1] = __grid1;
				// The target property is FontSize, which lets the converter know which element and
				// property it is converting for.
				var __ProvideValuepvt2 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (__ProvideValueTargetpropertyAndValuesArray2, global::Xamarin.Forms.Label.FontSizeProperty, __nameScope);
				// The service bag a converter or markup extension reads from: target, references,
				// type resolution and line info.
				var __ProvideValueProvider2 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				__ProvideValueProvider2.Add (typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __ProvideValuepvt2);
				__ProvideValueProvider2.Add (typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), (global::Xamarin.Forms.Xaml.IReferenceProvider)__ProvideValuepvt2);
				// Maps the markup prefixes to CLR namespaces and assemblies so type names in
				// values can be resolved. Each provider below builds an identical resolver of its
				// own.
				var __resolver4 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				__resolver4.Add("controls","clr-namespace:FormsControls.Base;assembly=FormsControls.Base");
				__resolver4.Add("","http://xamarin.com/schemas/2014/forms");
				__resolver4.Add("x","http://schemas.microsoft.com/winfx/2009/xaml");
				__resolver4.Add("converter","clr-namespace:SolvoVia.Converters");
				__resolver4.Add("sfPopup","clr-namespace:Syncfusion.XForms.PopupLayout;assembly=Syncfusion.SfPopupLayout.XForms");
				__resolver4.Add("button","clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
				__resolver4.Add("border","clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms");
				__resolver4.Add("busyindicator","clr-namespace:Syncfusion.SfBusyIndicator.XForms;assembly=Syncfusion.SfBusyIndicator.XForms");
				// Types are resolved against the assembly that contains the page class.
				__ProvideValueProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__resolver4, typeof(Galridex_Archive_TransferCardReciption).GetTypeInfo().Assembly));
				// The position is reported in any error raised while converting this value.
				__ProvideValueProvider2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(36,45)));
				// "12" parses as a numeric size of 12. The provider is passed only so that named
				// sizes could be resolved against the target.
				__label1.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, ((global::Xamarin.Forms.IExtendedTypeConverter)new global::Xamarin.Forms.FontSizeConverter ()).ConvertFromInvariantString ("12", (System.IServiceProvider)__ProvideValueProvider2));
				// This key must exist in a resource dictionary reachable through the target chain
				// or in the application resources; otherwise ProvideValue throws when the style is
				// applied.
				__ext4.Key = "ErrorIconLabelStyle";
				var __ProvideValueTargetpropertyAndValuesArray6 = new object [ this.parentValues.Length + 2 ];
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				global::System.Array.Copy (this.parentValues, 0, __ProvideValueTargetpropertyAndValuesArray6, 2, this.parentValues.Length );
				__ProvideValueTargetpropertyAndValuesArray6 [0] = __label1;
				__ProvideValueTargetpropertyAndValuesArray6 [1] = __grid1;
				var __ProvideValuepvt6 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (__ProvideValueTargetpropertyAndValuesArray6, global::Xamarin.Forms.VisualElement.StyleProperty, __nameScope);
				var __ProvideValueProvider6 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				__ProvideValueProvider6.Add (typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __ProvideValuepvt6);
				__ProvideValueProvider6.Add (typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), (global::Xamarin.Forms.Xaml.IReferenceProvider)__ProvideValuepvt6);
				var __resolver8 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				__resolver8.Add("controls","clr-namespace:FormsControls.Base;assembly=FormsControls.Base");
				__resolver8.Add("","http://xamarin.com/schemas/2014/forms");
				__resolver8.Add("x","http://schemas.microsoft.com/winfx/2009/xaml");
				__resolver8.Add("converter","clr-namespace:SolvoVia.Converters");
				__resolver8.Add("sfPopup","clr-namespace:Syncfusion.XForms.PopupLayout;assembly=Syncfusion.SfPopupLayout.XForms");
				__resolver8.Add("button","clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
				__resolver8.Add("border","clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms");
				__resolver8.Add("busyindicator","clr-namespace:Syncfusion.SfBusyIndicator.XForms;assembly=Syncfusion.SfBusyIndicator.XForms");
				__ProvideValueProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__resolver8, typeof(Galridex_Archive_TransferCardReciption).GetTypeInfo().Assembly));
				__ProvideValueProvider6.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(36,59)));
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// The cast to Style fails if the resource under that key is of another type.
				__label1.Style = (global::Xamarin.Forms.Style)((global::Xamarin.Forms.Xaml.IMarkupExtension)__ext4).ProvideValue (__ProvideValueProvider6);
				// This key holds the first label's text. Its resource must be a string for the
				// cast below to succeed.
				__ext5.Key = "Notification";
				var __ProvideValueTargetpropertyAndValuesArray10 = new object [ this.parentValues.Length + 2 ];
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				global::System.Array.Copy (this.parentValues, 0, __ProvideValueTargetpropertyAndValuesArray10, 2, this.parentValues.Length );
				__ProvideValueTargetpropertyAndValuesArray10 [0] = __label1;
				__ProvideValueTargetpropertyAndValuesArray10 [1] = __grid1;
				// Same target chain as before, but the target property is Text, so the provider
				// describes the assignment being made.
				var __ProvideValuepvt10 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (__ProvideValueTargetpropertyAndValuesArray10, global::Xamarin.Forms.Label.TextProperty, __nameScope);
				var __ProvideValueProvider12 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				__ProvideValueProvider12.Add (typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __ProvideValuepvt10);
				__ProvideValueProvider12.Add (typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), (global::Xamarin.Forms.Xaml.IReferenceProvider)__ProvideValuepvt10);
				var __resolver14 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				__resolver14.Add("controls","clr-namespace:FormsControls.Base;assembly=FormsControls.Base");
				__resolver14.Add("","http://xamarin.com/schemas/2014/forms");
				__resolver14.Add("x","http://schemas.microsoft.com/winfx/2009/xaml");
				__resolver14.Add("converter","clr-namespace:SolvoVia.Converters");
				__resolver14.Add("sfPopup","clr-namespace:Syncfusion.XForms.PopupLayout;assembly=Syncfusion.SfPopupLayout.XForms");
				__resolver14.Add("button","clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
				__resolver14.Add("border","clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms");
				__resolver14.Add("busyindicator","clr-namespace:Syncfusion.SfBusyIndicator.XForms;assembly=Syncfusion.SfBusyIndicator.XForms");
				__ProvideValueProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__resolver14, typeof(Galridex_Archive_TransferCardReciption).GetTypeInfo().Assembly));
				__ProvideValueProvider12.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(36,104)));
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Resolved once at creation. A later change to the resource under this key does
				// not update this label.
				__label1.Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)__ext5).ProvideValue (__ProvideValueProvider12);
				// Centering on both axes keeps the label in the middle of the 50-unit column.
				__label1.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				__label1.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
				// Column 0 is the fixed 50-unit column. The attached value is set before the label
				// is added, so the grid lays it out there at once.
				__label1.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
				#line 36 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Added first, so it is child index 0 and comes before the message label in the
				// children order.
				__grid1.Children.Add (__label1);
				// Rebuilds the same target chain for the second label, with slot 0 now holding
				// that label.
				var __ProvideValueTargetpropertyAndValuesArray16 = new object [ this.parentValues.Length + 2 ];
				#line 37 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				global::System.Array.Copy (this.parentValues, 0, __ProvideValueTargetpropertyAndValuesArray16, 2, this.parentValues.Length );
				__ProvideValueTargetpropertyAndValuesArray16 [0] = __label2;
				__ProvideValueTargetpropertyAndValuesArray16 [1] = __grid1;
				var __ProvideValuepvt16 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (__ProvideValueTargetpropertyAndValuesArray16, global::Xamarin.Forms.Label.FontSizeProperty, __nameScope);
				var __ProvideValueProvider18 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
				__ProvideValueProvider18.Add (typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __ProvideValuepvt16);
				__ProvideValueProvider18.Add (typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), (global::Xamarin.Forms.Xaml.IReferenceProvider)__ProvideValuepvt16);
				var __resolver20 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
				__resolver20.Add("controls","clr-namespace:FormsControls.Base;assembly=FormsControls.Base");
				__resolver20.Add("","http://xamarin.com/schemas/2014/forms");
				__resolver20.Add("x","http://schemas.microsoft.com/winfx/2009/xaml");
				__resolver20.Add("converter","clr-namespace:SolvoVia.Converters");
				__resolver20.Add("sfPopup","clr-namespace:Syncfusion.XForms.PopupLayout;assembly=Syncfusion.SfPopupLayout.XForms");
				__resolver20.Add("button","clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
				__resolver20.Add("border","clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms");
				__resolver20.Add("busyindicator","clr-namespace:Syncfusion.SfBusyIndicator.XForms;assembly=Syncfusion.SfBusyIndicator.XForms");
				__ProvideValueProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__resolver20, typeof(Galridex_Archive_TransferCardReciption).GetTypeInfo().Assembly));
				__ProvideValueProvider18.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(37,45)));
				// Again a numeric 12, matching the first label.
				__label2.SetValue (global::Xamarin.Forms.Label.FontSizeProperty, ((global::Xamarin.Forms.IExtendedTypeConverter)new global::Xamarin.Forms.FontSizeConverter ()).ConvertFromInvariantString ("12", (System.IServiceProvider)__ProvideValueProvider18));
				// The text color is fixed to black here rather than taken from a style, so it does
				// not follow a theme.
				__label2.SetValue (global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
				__label2.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
				// Thickness(10, 0) gives 10 units on the left and right and 0 on the top and
				// bottom, adding to the 5-unit column spacing.
				__label2.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10, 0));
				// The font family is given by name only. It renders as set only if the platform
				// can find a font registered under that name.
				__label2.SetValue (global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans");
				// The message text is a fixed literal, not bound to data. Every instance shows the
				// same text unless code finds the label by name and changes it.
				__label2.SetValue (global::Xamarin.Forms.Label.TextProperty, "شماره کارت مورد نظر به لیست حساب های منتخب اضافه شد");
				// The text is centered horizontally within column 1, less the side margins.
				__label2.SetValue (global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
				__label2.SetValue (global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
				#line 37 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Added second, so it is child index 1.
				__grid1.Children.Add (__label2);
				#line 31 "Views\archive\Galridex_Archive_TransferCardReciption.xaml"
				// Returned as object. The caller treats the grid as the template's root view.
				return __grid1;
				#line default
			}
		}
	}
}

#pragma warning restore 1591
