#pragma warning disable 1591

namespace SolvoVia.Views.Favorite {
    
    
    public partial class Galridex_FavoriteList : global::FormsControls.Base.AnimationPage {
        
        
        private sealed partial class EditPopupTemplate
        {
            /// <summary>
            /// This builds a new edit-popup body each time the template is used. root must be set
            /// first: the Clicked subscription below reads root's handler and throws
            /// NullReferenceException on null.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Label label1 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.BoxView boxView = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.Label label2 = new global::Xamarin.Forms.Label();
                global::SolvoVia.Controls.BorderlessEntry borderlessEntry = new global::SolvoVia.Controls.BorderlessEntry();
                global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
                global::Syncfusion.XForms.Border.SfBorder sfBorder = new global::Syncfusion.XForms.Border.SfBorder();
                global::Syncfusion.XForms.Buttons.SfButton btn_ConFirmEdit = new global::Syncfusion.XForms.Buttons.SfButton();
                global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout();
                // Each call gets its own name scope on the stack's root. The two names are then
                // registered once per built instance, since registering a name twice in one scope
                // throws.
                global::Xamarin.Forms.Internals.NameScope ns = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(stackLayout, ns);
                ((global::Xamarin.Forms.Internals.INameScope)ns).RegisterName("FavoriteNameEntry", borderlessEntry);
                // StyleId takes the registered name only when nothing set it before.
                if (borderlessEntry.StyleId == null)         borderlessEntry.StyleId = "FavoriteNameEntry";
                ((global::Xamarin.Forms.Internals.INameScope)ns).RegisterName("Btn_ConFirmEdit", btn_ConFirmEdit);
                if (btn_ConFirmEdit.StyleId == null)         btn_ConFirmEdit.StyleId = "Btn_ConFirmEdit";
                stackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 20.0);
                stackLayout.SetValue(global::Xamarin.Forms.VisualElement.FlowDirectionProperty, new global::Xamarin.Forms.FlowDirectionConverter().ConvertFromInvariantString("RightToLeft"));
                stackLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(20.0));
                label.SetValue(global::Xamarin.Forms.Label.TextProperty, "ویرایش");
                label.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
                label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16.0);
                label.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                label.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
                stackLayout.Children.Add(label);
                // The path is resolved against the BindingContext and matches
                // EditBoxModelClass.FavoriteContent. A context without that property leaves the
                // label empty, with no error.
                label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("FavoriteContent"));
                label1.SetValue(global::Xamarin.Forms.Element.AutomationIdProperty, "FavoriteContent");
                label1.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Gray);
                label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                label1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                label1.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans-Bold");
                stackLayout.Children.Add(label1);
                boxView.SetValue(global::Xamarin.Forms.BoxView.ColorProperty, global::Xamarin.Forms.Color.LightGray);
                boxView.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
                boxView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
                stackLayout.Children.Add(boxView);
                label2.SetValue(global::Xamarin.Forms.Label.TextProperty, "عنوان");
                label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 12.0);
                // The text colour is a dynamic resource, so it follows later changes to
                // "Gray-Black". As a local value it also wins over any TextColor setter in the
                // Style assigned next.
                label2.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Gray-Black");
                label2.Style = (global::Xamarin.Forms.Style)FindResource("EntryLabelStyle");
                label2.SetValue(global::Xamarin.Forms.Label.FontFamilyProperty, "IranSans");
                stackLayout.Children.Add(label2);

                sfBorder.SetDynamicResource(global::Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty, "Gray-Bg");
                // The border colour tracks the entry's own focus. The source is borderlessEntry,
                // not the BindingContext, so it works whatever the popup is bound to.
                sfBorder.SetBinding(global::Syncfusion.XForms.Border.SfBorder.BorderColorProperty, new global::Xamarin.Forms.Binding(
                        "IsFocused",
                        converter: (global::Xamarin.Forms.IValueConverter)FindResource("ColorConverter"),
                        converterParameter: "3",
                        source: borderlessEntry));
                sfBorder.Style = (global::Xamarin.Forms.Style)FindResource("SignUpBorderlessEntryBorderStyle");
                // "*, Auto" lets column 0, the entry's column, take all width left after the Auto
                // column.
                grid.SetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*, Auto"));
                grid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0.0, 0.0, 5.0, 0.0));
                // Entry.Text binds two-way by default, so typing writes back to FavoriteName on
                // the context.
                borderlessEntry.SetBinding(global::Xamarin.Forms.Entry.TextProperty, new global::Xamarin.Forms.Binding("FavoriteName"));
                borderlessEntry.SetValue(global::Xamarin.Forms.Entry.FontSizeProperty, 12.0);
                borderlessEntry.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(15.0, 0.0));
                borderlessEntry.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                borderlessEntry.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 40.0);
                borderlessEntry.SetValue(global::Xamarin.Forms.Entry.PlaceholderProperty, "عنوان");
                borderlessEntry.Style = (global::Xamarin.Forms.Style)FindResource("BorderlessEntryStyle");
                borderlessEntry.SetValue(global::Xamarin.Forms.InputView.KeyboardProperty, new global::Xamarin.Forms.KeyboardTypeConverter().ConvertFromInvariantString("Text"));
                grid.Children.Add(borderlessEntry);
                sfBorder.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, grid);
                stackLayout.Children.Add(sfBorder);
                btn_ConFirmEdit.SetValue(global::Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, new global::Xamarin.Forms.Thickness(10.0, 10.0, 10.0, 10.0));
                btn_ConFirmEdit.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 120.0);
                btn_ConFirmEdit.SetValue(global::Syncfusion.XForms.Buttons.SfButton.TextProperty, "ویرایش");
                btn_ConFirmEdit.SetValue(global::Syncfusion.XForms.Buttons.SfButton.FontFamilyProperty, "IranSans");
                btn_ConFirmEdit.SetValue(global::Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, global::Xamarin.Forms.Color.Red);
                // Each built button gets the page's handler, so edits from any instance reach the
                // same page.
                btn_ConFirmEdit.Clicked += root.Btn_ConFirmEdit_Clicked;
                stackLayout.Children.Add(btn_ConFirmEdit);
                return stackLayout;
            }

            /// <summary>
            /// Page resources are checked first, then application resources. A key in neither
            /// throws KeyNotFoundException from the indexer below. If root is null, only the
            /// application dictionary is used.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return value;
                return global::Xamarin.Forms.Application.Current.Resources[key];
            }
        }
    }
}
