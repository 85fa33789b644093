/*
 * Builds the loan list page and, in code, a list cell template for loan installments. The
 * constructor sets a new view model as the binding context before InitializeComponent, shows the
 * busy view, calls the token check, then starts the view model's Initialize. The nested template
 * class builds one framed, right-to-left stack holding three blocks: installment number, due date
 * beside status, and amount above paid amount. Each value label binds by path to the cell's
 * binding context, and CreateLabel gives every label the same styling.
 */
using SolvoVia.Helpers;
using SolvoVia.Service;
using SolvoVia.ViewModels.Loan;
using FormsControls.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_LoanList : AnimationPage
    {
        public Galridex_LoanList()
        {
            // Assigned before InitializeComponent so the XAML bindings resolve against this view
            // model as soon as the page elements are created.
            BindingContext = new Galridex_LoanListViewModel();
            InitializeComponent();
            // BusyView is a named element from the XAML, so this line only works after
            // InitializeComponent has run.
            BusyView.IsBusy = true;
            // The token check is called before the view model's Initialize, so this order is kept
            // here.
            new Galridex_GeneralService().CheckToken();
            (BindingContext as Galridex_LoanListViewModel).Initialize();
        }

        private sealed class LoanInstallmentTemplate
        {
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Each call creates its own name scope and attaches it to its own cell, so the
                // name registered below stays local to that cell and repeated cells don't clash.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var frame = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(0, 0, 0, 10),
                    Padding = new Thickness(10),
                    CornerRadius = 5f,
                    BorderColor = Color.Gray,
                    HasShadow = false,
                    BackgroundColor = Color.White
                };

                var currentAccountView = new StackLayout
                {
                    FlowDirection = FlowDirection.RightToLeft
                };
                ((INameScope)nameScope).RegisterName("CurentHesabView", currentAccountView);
                // StyleId takes the registered name only if nothing has set it already.
                if (currentAccountView.StyleId == null)
                {
                    currentAccountView.StyleId = "CurentHesabView";
                }

                var numberGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    ColumnSpacing = 10
                };
                // The Auto column fits the caption and the Star column takes the remaining width
                // for the value. Because the stack's RightToLeft flow is inherited, column 0 shows
                // on the right.
                numberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                numberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var numberCaption = CreateLabel("IranSans");
                numberCaption.Text = "شماره قسط";
                Grid.SetColumn(numberCaption, 0);
                Grid.SetRow(numberCaption, 0);
                numberGrid.Children.Add(numberCaption);

                var numberValue = CreateLabel("IranSans-Bold");
                Grid.SetColumn(numberValue, 1);
                Grid.SetRow(numberValue, 0);
                // A binding without a source resolves against the cell's BindingContext, which is
                // the list item when the cell is used in a list.
                numberValue.SetBinding(Label.TextProperty, new Binding("ID"));
                numberGrid.Children.Add(numberValue);

                currentAccountView.Children.Add(numberGrid);

                var statusGrid = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*")
                };

                var dueDateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetColumn(dueDateLayout, 0);
                var dueDateValue = CreateLabel("IranSans-Bold");
                dueDateValue.SetBinding(Label.TextProperty, new Binding("SaresidDateText"));
                dueDateLayout.Children.Add(dueDateValue);
                statusGrid.Children.Add(dueDateLayout);

                var statusLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetColumn(statusLayout, 1);
                var statusValue = CreateLabel("IranSans-Bold");
                statusValue.SetBinding(Label.TextProperty, new Binding("StatusText"));
                statusLayout.Children.Add(statusValue);
                statusGrid.Children.Add(statusLayout);

                currentAccountView.Children.Add(statusGrid);

                var priceGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    ColumnSpacing = 10
                };
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // Two Star rows split the grid's height equally between the amount line (row 0)
                // and the paid-amount line (row 1).
                priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var priceCaption = CreateLabel("IranSans");
                priceCaption.Text = "مبلغ";
                Grid.SetColumn(priceCaption, 0);
                Grid.SetRow(priceCaption, 0);
                priceGrid.Children.Add(priceCaption);

                var priceValue = CreateLabel("IranSans-Bold");
                Grid.SetColumn(priceValue, 1);
                Grid.SetRow(priceValue, 0);
                priceValue.SetBinding(Label.TextProperty, new Binding("PriceText"));
                priceGrid.Children.Add(priceValue);

                var paidCaption = CreateLabel("IranSans");
                paidCaption.Text = "مبلغ پرداختی";
                Grid.SetColumn(paidCaption, 0);
                Grid.SetRow(paidCaption, 1);
                priceGrid.Children.Add(paidCaption);

                var paidValue = CreateLabel("IranSans-Bold");
                Grid.SetColumn(paidValue, 1);
                Grid.SetRow(paidValue, 1);
                paidValue.SetBinding(Label.TextProperty, new Binding("SanadPriceText"));
                priceGrid.Children.Add(paidValue);

                currentAccountView.Children.Add(priceGrid);

                // The frame adds the border, corner radius and bottom margin around the whole
                // stack.
                frame.Content = currentAccountView;
                cell.View = frame;
                // Returning object fits the Func<object> factory shape that DataTemplate accepts,
                // so each call yields a fresh cell.
                return cell;
            }

            /// <summary>
            /// Only the font family varies between labels: captions pass the regular face and bound
            /// values pass the bold face. Size, colour and start alignment are the same for every
            /// label.
            /// </summary>
            private static Label CreateLabel(string fontFamily)
            {
                return new Label
                {
                    FontSize = 12,
                    TextColor = Color.Black,
                    FontFamily = fontFamily,
                    HorizontalOptions = LayoutOptions.Start
                };
            }
        }
    }
}
