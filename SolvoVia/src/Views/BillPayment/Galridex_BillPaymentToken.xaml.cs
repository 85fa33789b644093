/*
 * Builds a bill-payment page that hides its navigation bar and creates a repository and two
 * bill-payment services in its constructor. It also builds a two-column notification template,
 * icon then message. The template gets its icon style and glyph through FindStaticResource, which
 * looks in the page's resources before the application's.
 */
using SolvoVia.Helper;
using SolvoVia.Repository.BillPayment_Repo;
using SolvoVia.Service;
using SolvoVia.Service.BillPayment;
using SolvoVia.Service.BillPayment.Telecommunication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.BillPayment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_BillPaymentToken : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Assigned only in the constructor, so each page instance gets its own repository and
        /// service objects.
        /// </summary>
        private readonly IBillPaymentService BillPaymentService;
        private readonly ITelecommunicationBillPaymentService telecommunicationBillPaymentService;
        private readonly BillPaymentRepository billPaymentRepository;

        public Galridex_BillPaymentToken()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            billPaymentRepository = new BillPaymentRepository();
            BillPaymentService = new BillPaymentService();
            telecommunicationBillPaymentService = new TelecommunicationBillPaymentService();
        }

        private DataTemplate CreatePopupNotificationTemplate()
        {
            // The factory runs each time a view is made from this template, so every notification
            // gets a new grid and labels and repeats the resource lookups.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 5 };
                // Column 0 is a fixed 50 units for the icon, and column 1 takes the remaining
                // width for the message.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var iconLabel = new Label
                {
                    FontSize = 12,
                    Style = FindStaticResource("ErrorIconLabelStyle") as Style,
                    Text = FindStaticResource("Notification") as string,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);

                var Lbl_popupnotification = new Label
                {
                    StyleId = "Lbl_popupnotification",
                    FontSize = 12,
                    TextColor = Color.Black,
                    Margin = new Thickness(10, 0),
                    FontFamily = "IranSans",
                    Text = "موجودی حساب شما به روز رسانی شد",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(Lbl_popupnotification, 1);
                grid.Children.Add(Lbl_popupnotification);

                return grid;
            });
        }

        /// <summary>
        /// A key found in the page's resources wins over the same key at application level; null
        /// comes back when neither dictionary exists or holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
