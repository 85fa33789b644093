/*
 * Builds in code the view tree for a filter card on the archive page. The card is a shadowed white
 * frame holding a right-to-left tab view with two tabs: a date-range tab with two Persian-calendar
 * pickers, and an amount-range tab with two numeric boxes. Each tab ends with a show button wired
 * to a click handler on root. Named elements go into one NameScope attached to the outer frame, so
 * they are looked up by name within this card. Resources are resolved from root's resources first,
 * then from the application's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bit.View.Controls;
using DNTPersianUtils.Core;
using FormsControls.Base;
using NodaTime;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    public partial class Galridex_Archive : AnimationPage
    {
        private sealed partial class FilterCardTemplate
        {
            /// <summary>
            /// Each call creates a fresh frame, tree and NameScope, so repeated template instances
            /// never share registered names. Binding paths such as FromDate or ToPrice carry no
            /// source, so they resolve against whatever BindingContext the frame inherits where it
            /// is placed.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var fromToDateFrame = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(0, 10, 0, 0),
                    Padding = new Thickness(10),
                    HasShadow = true,
                    CornerRadius = 5f,
                    BackgroundColor = Color.White
                };
                var nameScope = new NameScope();
                // The scope is attached to the frame before any name is registered, and every
                // later RegisterName call in this method writes into this same scope.
                NameScope.SetNameScope(fromToDateFrame, nameScope);
                RegisterName(nameScope, "FromToDateFrame", fromToDateFrame);

                var frameGrid = new Grid();
                var tabView = new SfTabView
                {
                    TabHeaderDirection = TabHeaderDirection.RightToLeft,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DisplayMode = TabDisplayMode.Text,
                    VisibleHeaderCount = 2
                };

                // Date range tab
                var dateTab = new SfTabItem { Title = "تاریخ", TitleFontFamily = "IranSans-Bold" };
                // The top padding leaves room below the tab headers before the first caption.
                var dateStack = new StackLayout { Margin = new Thickness(10), Padding = new Thickness(0, 20, 0, 0) };

                dateStack.Children.Add(CreateCaption("از تاریخ"));
                // The from-date picker gets its own control template. That template comes from a
                // separate loader that shares root with this card.
                var fromDatePicker = CreateDatePicker("FromDate", "از تاریخ");
                var fromDateLoader = new FromDateSelectorTemplate { root = root };
                var fromDateTemplate = new ControlTemplate(fromDateLoader.LoadDataTemplate);
                // The loader is handed the chain of enclosing objects, innermost first: template,
                // picker, stack, tab, tab view, grid, frame. This card's own parentValues follow.
                // This is set before the template is applied to the picker, so the chain is
                // already present when the template is loaded.
                fromDateLoader.parentValues = WithParents(fromDateTemplate, fromDatePicker, dateStack, dateTab, tabView, frameGrid, fromToDateFrame);
                fromDatePicker.SetValue(TemplatedView.ControlTemplateProperty, fromDateTemplate);
                dateStack.Children.Add(fromDatePicker);

                dateStack.Children.Add(CreateCaption("تا تاریخ"));
                var toDatePicker = CreateDatePicker("ToDate", "تا تاریخ");
                var toDateLoader = new ToDateSelectorTemplate { root = root };
                var toDateTemplate = new ControlTemplate(toDateLoader.LoadDataTemplate);
                // Same chain as the from-date picker, but with the to-date template and picker at
                // the front.
                toDateLoader.parentValues = WithParents(toDateTemplate, toDatePicker, dateStack, dateTab, tabView, frameGrid, fromToDateFrame);
                toDatePicker.SetValue(TemplatedView.ControlTemplateProperty, toDateTemplate);
                dateStack.Children.Add(toDatePicker);

                // Registers Btn_ShowFromToDate together with its Label and Indicator children in
                // the card's scope.
                dateStack.Children.Add(CreateButtonRow(CreateShowButton(nameScope, "Btn_ShowFromToDate", root.Btn_ShowFromToDate_Clicked)));
                dateTab.Content = dateStack;
                tabView.Items.Add(dateTab);

                // Amount range tab
                var priceTab = new SfTabItem { Title = "مبلغ", TitleFontFamily = "IranSans-Bold" };
                var priceStack = new StackLayout { Margin = new Thickness(10), Padding = new Thickness(0, 20, 0, 0) };

                priceStack.Children.Add(CreateCaption("از مبلغ"));
                var priceFrom = CreatePriceBox("FromPrice");
                // Names are case-sensitive strings: this one is PriceFrom, while the matching
                // upper-bound box below is registered as PriceTO. Any lookup must use exactly
                // these spellings.
                RegisterName(nameScope, "PriceFrom", priceFrom);
                priceStack.Children.Add(CreatePriceBorder(priceFrom));

                priceStack.Children.Add(CreateCaption("تا مبلغ"));
                var priceTo = CreatePriceBox("ToPrice");
                RegisterName(nameScope, "PriceTO", priceTo);
                priceStack.Children.Add(CreatePriceBorder(priceTo));

                // The price tab's button is registered under Btn_ShowPriceFilter and runs
                // root.Btn_ShowPriceFilter_Clicked.
                priceStack.Children.Add(CreateButtonRow(CreateShowButton(nameScope, "Btn_ShowPriceFilter", root.Btn_ShowPriceFilter_Clicked)));
                priceTab.Content = priceStack;
                tabView.Items.Add(priceTab);

                frameGrid.Children.Add(tabView);
                fromToDateFrame.Content = frameGrid;
                return fromToDateFrame;
            }

            /// <summary>
            /// Returns the given objects followed by this instance's parentValues. For example, 7
            /// arguments plus 3 stored parents give a 10-element array: indices 0 to 6 hold the
            /// arguments, 7 to 9 the stored parents. A null parentValues makes the Length access
            /// throw.
            /// </summary>
            private object[] WithParents(params object[] parents)
            {
                var values = new object[parents.Length + parentValues.Length];
                parents.CopyTo(values, 0);
                parentValues.CopyTo(values, parents.Length);
                return values;
            }

            /// <summary>
            /// Registers the element under name in the scope and copies the name into StyleId only
            /// when StyleId is still null, so an existing StyleId is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            /// <summary>
            /// Checks the page's resources first, then the application's. If neither has the key,
            /// the result is null, and the casts at the call sites pass that null through.
            /// </summary>
            private object StaticResource(string key)
            {
                if (root.Resources.TryGetValue(key, out var value))
                    return value;
                Application.Current.Resources.TryGetValue(key, out value);
                return value;
            }

            private static Label CreateCaption(string text)
            {
                return new Label
                {
                    FontSize = 12,
                    Text = text,
                    TextColor = Color.Gray,
                    FontFamily = "IranSans"
                };
            }

            /// <summary>
            /// Binds SelectedDateTime to the given path, shows text as the picker's label, closes
            /// automatically after a pick, and displays dates in the Persian arithmetic calendar.
            /// It uses the Fa culture, right-to-left flow and the yyyy/MM/dd format.
            /// </summary>
            private static BitDateTimePicker CreateDatePicker(string path, string text)
            {
                var picker = new BitDateTimePicker();
                picker.SetBinding(BitDateTimePicker.SelectedDateTimeProperty, new Binding(path));
                picker.Text = text;
                picker.SetValue(BitDateTimePicker.AutoCloseProperty, true);
                picker.SetValue(BitDateTimePicker.CultureProperty, new StringToCultureInfoConverter().ConvertFromInvariantString("Fa"));
                picker.FlowDirection = FlowDirection.RightToLeft;
                picker.SetValue(BitDateTimePicker.CalendarSystemProperty, CalendarSystem.PersianArithmetic);
                picker.SetValue(BitDateTimePicker.DateTimeDisplayFormatProperty, "yyyy/MM/dd");
                return picker;
            }

            /// <summary>
            /// Wraps a single button in a horizontal row that is centred and pushed 10 units below
            /// the inputs above it.
            /// </summary>
            private static StackLayout CreateButtonRow(SfButton button)
            {
                var buttonRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                buttonRow.Children.Add(button);
                return buttonRow;
            }

            /// <summary>
            /// The button's content is a label plus a busy indicator that starts hidden and idle.
            /// Three names are registered: the button itself, name plus Label, and name plus
            /// Indicator. For example, Btn_ShowPriceFilterLabel and Btn_ShowPriceFilterIndicator
            /// can then be found through the card's scope.
            /// </summary>
            private static SfButton CreateShowButton(INameScope nameScope, string name, EventHandler<EventArgs> clicked)
            {
                var label = new Label
                {
                    Text = "نمایش",
                    FontFamily = "IranSans",
                    TextColor = Color.White,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                var indicator = new SfBusyIndicator
                {
                    IsVisible = false,
                    IsBusy = false,
                    AnimationType = AnimationTypes.SingleCircleMaterial,
                    EnableAnimation = true,
                    WidthRequest = 70,
                    HeightRequest = 35,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                var content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 10,
                    Margin = new Thickness(10, 0, 10, 0)
                };
                content.Children.Add(label);
                content.Children.Add(indicator);

                var button = new SfButton
                {
                    FontSize = 12,
                    BackgroundColor = Color.Green,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = true,
                    HeightRequest = 40,
                    WidthRequest = 150,
                    CornerRadius = new Thickness(20),
                    Content = content
                };
                // The handler passed in is subscribed directly, so it receives the SfButton as
                // sender.
                button.Clicked += clicked;

                RegisterName(nameScope, name, button);
                RegisterName(nameScope, name + "Label", label);
                RegisterName(nameScope, name + "Indicator", indicator);
                return button;
            }

            /// <summary>
            /// The value is nullable and shown with zero decimal digits in the n format. Group
            /// separators appear only after the box loses focus. The Style comes from the
            /// BorderlessNumericEntryStyle resource and may be null if that key is missing.
            /// </summary>
            private SfNumericTextBox CreatePriceBox(string path)
            {
                var priceBox = new SfNumericTextBox
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(SfNumericTextBox)),
                    AllowNull = true,
                    Margin = new Thickness(15, 0),
                    HeightRequest = 45,
                    Style = (Style)StaticResource("BorderlessNumericEntryStyle"),
                    FormatString = "n",
                    AllowDefaultDecimalDigits = false,
                    MaximumNumberDecimalDigits = 0,
                    GroupSeparatorMode = GroupSeparatorMode.LostFocus,
                    EnableGroupSeparator = true,
                    VerticalOptions = LayoutOptions.End
                };
                priceBox.SetBinding(SfNumericTextBox.ValueProperty, new Binding(path));
                // Column 0 is the star-width column of the grid that CreatePriceBorder builds
                // around this box.
                Grid.SetColumn(priceBox, 0);
                return priceBox;
            }

            private SfBorder CreatePriceBorder(SfNumericTextBox priceBox)
            {
                var border = new SfBorder();
                // A dynamic resource, so the background follows later changes to the Gray-Bg
                // resource.
                border.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
                // The border color follows the price box's IsFocused value through the
                // ColorConverter resource, which receives the parameter "3". The binding source is
                // the box itself rather than the BindingContext.
                border.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused",
                    converter: (IValueConverter)StaticResource("ColorConverter"),
                    converterParameter: "3",
                    source: priceBox));
                border.Style = (Style)StaticResource("SignUpBorderlessEntryBorderStyle");

                // The price box fills the star column; the 5-unit right padding keeps it off the
                // border's edge.
                var priceGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Padding = new Thickness(0, 0, 5, 0)
                };
                priceGrid.Children.Add(priceBox);
                border.Content = priceGrid;
                return border;
            }
        }
    }
}
