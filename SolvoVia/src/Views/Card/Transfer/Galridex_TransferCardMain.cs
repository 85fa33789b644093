/*
 * Builds a two-column grid with an icon label and a fixed message label, for use as a data
 * template's content. LoadDataTemplate creates the views, registers the message label by name in a
 * new name scope on the grid, sets layout and text, and returns the grid. FindResource resolves
 * the style and text keys by searching the given elements, then parentValues, then the current
 * application. parentValues must be filled before loading if outer resources should be found.
 */
#pragma warning disable RECS0165, RECS0017

using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Card.Transfer {
    public partial class Galridex_TransferCardMain : global::FormsControls.Base.AnimationPage {
        private sealed partial class HesabErrorTemplate
        {
            /// <summary>
            /// Starts empty, so lookups skip straight to Application.Current unless a caller fills
            /// this with ancestor elements or an application.
            /// </summary>
            internal object[] parentValues = new object[0];
            internal object LoadDataTemplate()
            {
                var _ColumnDefinition1 = new ColumnDefinition { Width = new GridLength(50) };
                var _ColumnDefinition2 = new ColumnDefinition { Width = GridLength.Star };
                var _Label1 = new Label();
                var _Label2 = new Label();
                var _Grid1 = new Grid();

                // A fresh name scope on the grid lets name lookups made inside this template find
                // the message label.
                var nameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Grid1, nameScope);
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Lbl_popupnotification_Hesab", _Label2);
                // Keeps any existing StyleId and only sets one when none is present.
                if (_Label2.StyleId == null)
                    _Label2.StyleId = "Lbl_popupnotification_Hesab";

                _Grid1.ColumnSpacing = 5d;
                // The order of adds makes column 0 the fixed 50-unit icon column and column 1 take
                // the remaining width.
                _Grid1.ColumnDefinitions.Add(_ColumnDefinition1);
                _Grid1.ColumnDefinitions.Add(_ColumnDefinition2);

                _Label1.FontSize = 12d;
                _Label1.Style = (Style)FindResource("ErrorIconLabelStyle", _Label1, _Grid1);
                _Label1.Text = (string)FindResource("Notification", _Label1, _Grid1);
                _Label1.VerticalOptions = LayoutOptions.Center;
                _Label1.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumn(_Label1, 0);
                _Grid1.Children.Add(_Label1);

                _Label2.FontSize = 12d;
                _Label2.TextColor = Color.Black;
                Grid.SetColumn(_Label2, 1);
                _Label2.Margin = new Thickness(10d, 0d);
                _Label2.FontFamily = "IranSans";
                _Label2.Text = "شماره حساب وارده شده صحیح نمی باشد";
                _Label2.HorizontalTextAlignment = TextAlignment.Center;
                _Label2.VerticalTextAlignment = TextAlignment.Center;
                _Grid1.Children.Add(_Label2);

                return _Grid1;
            }

            private object FindResource(string key, params object[] elements)
            {
                object value;
                // The passed elements are checked first, in the given order, then parentValues,
                // and the first element holding the key wins.
                foreach (var element in elements.Concat(parentValues))
                {
                    if (element is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out value))
                        return value;
                    if (element is Application application && application.Resources != null && application.Resources.TryGetValue(key, out value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // A missing key fails template loading outright instead of leaving a null style or
                // text.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
