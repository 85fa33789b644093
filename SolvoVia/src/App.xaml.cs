/*
 * Starts the Xamarin.Forms app: it registers the Syncfusion license, loads XAML and Bit controls,
 * sets the en-US culture, prepares the local database and reads config from it, then shows
 * MainPage in a NavigationPage. For a logged-in user, an incoming app link carrying a payment GUID
 * is stored in Config and swaps the root page for a confirmation page chosen by the saved payment
 * type.
 */
using SolvoVia.Helper;
using SolvoVia.SqlLiteDB;
using SolvoVia.Views;
using SolvoVia.Views.IPG;
using Bit.View;
using System;
using System.Globalization;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia 
{
    public partial class App : Application
    {
        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();
            BitCSharpClientControls.XamlInit();
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            RallatoDatabase.InitDB();
            // Runs after InitDB so the database is ready before config is read from it.
            RallatoDatabase.SetConfigFromDB();
            MainPage = new NavigationPage(new MainPage());
        }
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
            // Uses the text after the first '=' in the query, up to any following '&'.
            // A link without a GUID value there is ignored.
            string[] queryParts = uri.Query.Split('=');
            // For "?id=G&x=1", splitting on '=' gives "G&x" at index 1, and '&' trims it to G.
            if (queryParts.Length < 2 || !Guid.TryParse(queryParts[1].Split('&')[0], out Guid FinatialPaymentID))
                return;
            if (SolvoVia.Helper.Settings.IsLogin)
            {
                Config.IPGRequestID = FinatialPaymentID;
                // A payment type matching neither GUID keeps the current page, though IPGRequestID
                // is already set.
                if (SolvoVia.Helper.Settings.IPGPaymentType == Guid.Parse("9052E744-471E-4CC4-8D77-8AB1C678F16B"))
                    MainPage = new NavigationPage(new Galridex_IPGHesabConfirm(FinatialPaymentID));
                else if (SolvoVia.Helper.Settings.IPGPaymentType == Guid.Parse("645C8FCF-818B-498F-82B9-E6035F9EAC10"))
                    MainPage = new NavigationPage(new Galridex_IPLoanConfirm(FinatialPaymentID));
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Reapplied on resume, as in the constructor.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
        }
        public static bool IsUserLoggedIn { get; set; }
    }
}
