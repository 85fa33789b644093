/*
 * Builds, in code, the visual tree for one list row: a ViewCell holding a bordered white Frame,
 * which holds a three-column, three-row Grid of labels. Most label texts and colours are bindings
 * resolved against whatever BindingContext the cell receives, so the template itself holds no row
 * data. The only fixed texts are the literal labels inside the two right-hand stacks.
 */
using FormsControls.Base;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    public partial class Galridex_GardeshTopN : AnimationPage
    {
        private sealed partial class TransactionItemTemplate
        {
            internal object[] parentValues;
            internal Galridex_GardeshTopN root;

            /// <summary>
            /// Each call creates a completely new tree and caches nothing, so no control is ever
            /// shared between two rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                // Attaching a separate name scope to the cell keeps any name lookup inside this
                // row apart from the page's scope and from other rows.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(viewCell, nameScope);

                Frame frame = new Frame();
                frame.HorizontalOptions = LayoutOptions.Fill;
                // The 10-unit bottom margin is the only gap between consecutive rows, since the
                // frame fills the width and has no top margin.
                frame.Margin = new Thickness(0, 0, 0, 10);
                frame.Padding = new Thickness(10);
                frame.CornerRadius = 5;
                frame.BorderColor = Color.Gray;
                frame.HasShadow = false;
                frame.BackgroundColor = Color.White;

                Grid grid = new Grid();
                grid.HorizontalOptions = LayoutOptions.Fill;
                // The three star rows split equally whatever part of this fixed 90-unit height is
                // left after row spacing.
                grid.HeightRequest = 90;
                grid.ColumnSpacing = 10;

                // The icon column is fixed at 50 and the right column is Auto, sized to its widest
                // child of date, amount and balance. The star middle column takes the rest, so a
                // longer amount narrows the description.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                Label label = new Label();
                // The icon spans all three rows, so it is centred vertically over the whole
                // 90-unit height. The "feather" font family makes the bound text draw as an icon
                // glyph.
                Grid.SetRowSpan(label, 3);
                Grid.SetColumn(label, 0);
                Grid.SetRow(label, 0);
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.FontFamily = "feather";
                label.FontSize = 20;
                // The icon and the amount (label5) both bind TextColor to TransasctionColor, so
                // they always share one colour per row.
                label.SetBinding(Label.TextColorProperty, new Binding("TransasctionColor"));
                label.SetBinding(Label.TextProperty, new Binding("TransasctionIcon"));
                grid.Children.Add(label);

                Label label2 = new Label();
                label2.FontSize = 12;
                // Spanning all three rows vertically centres the description against the right
                // column's three stacked lines.
                Grid.SetRowSpan(label2, 3);
                Grid.SetColumn(label2, 1);
                Grid.SetRow(label2, 0);
                // Start alignment follows the inherited flow direction, so in a right-to-left page
                // this text hugs the right edge of its column.
                label2.HorizontalTextAlignment = TextAlignment.Start;
                label2.VerticalTextAlignment = TextAlignment.Center;
                label2.FontFamily = "IranSans-Bold";
                label2.SetBinding(Label.TextProperty, new Binding("TransasctionmodelText"));
                grid.Children.Add(label2);

                Label label3 = new Label();
                // The date fills the top cell of the right column, with its text pushed to the end
                // edge.
                Grid.SetColumn(label3, 2);
                Grid.SetRow(label3, 0);
                label3.HorizontalTextAlignment = TextAlignment.End;
                label3.VerticalTextAlignment = TextAlignment.Center;
                label3.FontFamily = "IranSans";
                label3.TextColor = Color.DarkGray;
                label3.FontSize = 12;
                label3.SetBinding(Label.TextProperty, new Binding("TDateTimeString"));
                grid.Children.Add(label3);

                StackLayout stackLayout = new StackLayout();
                stackLayout.Orientation = StackOrientation.Horizontal;
                Grid.SetColumn(stackLayout, 2);
                Grid.SetRow(stackLayout, 1);
                // LeftToRight forces the children into add order from the left: the fixed literal
                // label4 sits left of the bound price label5, whatever the page's direction.
                stackLayout.FlowDirection = FlowDirection.LeftToRight;
                stackLayout.VerticalOptions = LayoutOptions.Center;
                stackLayout.HorizontalOptions = LayoutOptions.End;

                Label label4 = new Label();
                label4.FontFamily = "IranSans";
                label4.FontSize = 12;
                label4.VerticalTextAlignment = TextAlignment.Center;
                label4.VerticalOptions = LayoutOptions.Center;
                label4.TextColor = Color.DarkGray;
                label4.Text = "ریال";
                stackLayout.Children.Add(label4);

                Label label5 = new Label();
                label5.SetBinding(Label.TextColorProperty, new Binding("TransasctionColor"));
                label5.FontSize = 12;
                label5.VerticalTextAlignment = TextAlignment.Center;
                label5.VerticalOptions = LayoutOptions.Center;
                label5.FontFamily = "IranSans-Bold";
                label5.SetBinding(Label.TextProperty, new Binding("TransactionPrice"));
                stackLayout.Children.Add(label5);
                grid.Children.Add(stackLayout);

                StackLayout stackLayout2 = new StackLayout();
                stackLayout2.Orientation = StackOrientation.Horizontal;
                Grid.SetColumn(stackLayout2, 2);
                Grid.SetRow(stackLayout2, 2);
                // RightToLeft makes the first child added, label6, the rightmost, with label7 and
                // then label8 to its left. The two stacks use opposite directions, so changing
                // either one flips the order in which its literal and value appear.
                stackLayout2.FlowDirection = FlowDirection.RightToLeft;
                stackLayout2.VerticalOptions = LayoutOptions.Center;
                stackLayout2.HorizontalOptions = LayoutOptions.End;

                Label label6 = new Label();
                label6.TextColor = Color.DarkGray;
                label6.FontSize = 12;
                label6.VerticalTextAlignment = TextAlignment.Center;
                label6.VerticalOptions = LayoutOptions.Center;
                label6.FontFamily = "IranSans-Bold";
                label6.Text = "مانده : ";
                stackLayout2.Children.Add(label6);

                Label label7 = new Label();
                label7.TextColor = Color.DarkGray;
                label7.FontSize = 12;
                label7.VerticalTextAlignment = TextAlignment.Center;
                label7.VerticalOptions = LayoutOptions.Center;
                label7.FontFamily = "IranSans-Bold";
                // The balance binds MandehText and keeps a fixed DarkGray colour, unlike the
                // amount, whose colour follows the row.
                label7.SetBinding(Label.TextProperty, new Binding("MandehText"));
                stackLayout2.Children.Add(label7);

                Label label8 = new Label();
                label8.FontFamily = "IranSans";
                label8.FontSize = 12;
                label8.VerticalTextAlignment = TextAlignment.Center;
                label8.VerticalOptions = LayoutOptions.Center;
                label8.TextColor = Color.DarkGray;
                label8.Text = "ریال";
                stackLayout2.Children.Add(label8);
                grid.Children.Add(stackLayout2);

                // Only after the grid is filled is it placed in the frame and the frame in the
                // cell. The cell is returned as object.
                frame.Content = grid;
                viewCell.View = frame;
                return viewCell;
            }
        }
    }
}
