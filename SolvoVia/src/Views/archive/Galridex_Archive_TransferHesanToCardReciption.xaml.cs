/*
 * Shows the details of one archived card-transfer receipt. The constructor copies values from an
 * ArchiveListItem into labels and private fields, formats the amounts and picks a bank logo from
 * the destination number. A one-shot timer, started at construction and restarted whenever the
 * page appears, replaces the navigation stack with a login page after Config.SessionTimeOut. Every
 * button handler stops that timer before acting. The two fetch buttons show a busy indicator,
 * disable themselves and pass their work to a new thread.
 */
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_Archive_TransferHesanToCardReciption : FormsControls.Base.AnimationPage
    {

        string CardDestination;
        string DestinationName;
        long Karmozd;
        long Price;
        string Description;
        string Date;
        string RefID;
        string BankName;
        string SourceId;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        public Galridex_Archive_TransferHesanToCardReciption(ArchiveListItem archiveItem)
		{
			InitializeComponent();


            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset false the timer fires once per Start, so the Appearing handler has to
            // restart it when the user returns to this page.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            this.Appearing += Galridex_Archive_TransferCardReciption_Appearing;

            Lbl_SourceID.Text = archiveItem.SourceId;
            SourceId = archiveItem.SourceId;
            // Charge, Price and SanadId are read through .Value, so the constructor throws if any
            // of them is null.
            Karmozd = archiveItem.Charge.Value;
            Price = archiveItem.Price.Value;
            Description = Lbl_Description.Text = archiveItem.Description;
            CardDestination = Lbl_Destination.Text = archiveItem.DestinationId;
            // The "n0" format with en-US gives grouped whole numbers, so 1250000 shows as
            // "1,250,000".
            Lbl_Karmozd.Text = archiveItem.Charge.Value.ToString("n0", englishUSCulture);
            BankName = Lbl_BankName.Text = archiveItem.BankName;
            DestinationName = Lbl_DestinationName.Text = archiveItem.DestinationName;
            Lbl_Price.Text = archiveItem.Price.Value.ToString("n0", englishUSCulture);
            // Integer division by ten turns the stored amount into tomans before it is written in
            // Persian words, so 125005 becomes the words for 12500.
            Lbl_PriceFA.Text = DNTPersianUtils.Core.HumanReadableInteger.NumberToText(archiveItem.Price.Value / 10,DNTPersianUtils.Core.Language.Persian) + " تومان ";

            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            RefID = Lbl_Rahgiri.Text = archiveItem.SanadId.Value.ToString();
            // The first six characters of DestinationId are parsed as an int and matched against
            // each BIN. A shorter or non-numeric id throws here.
            var bankImage = UserUtility.bankImages.Where(x => x.BIN == Convert.ToInt32(archiveItem.DestinationId.Substring(0, 6), englishUSCulture)).FirstOrDefault();
            if (bankImage != null)
            {
                // A BankCode of 17 gives the image name "b17.png".
                Img_BankImage.Source = "b" + bankImage.BankCode.ToString() + ".png";
            }

        }
        private void Galridex_Archive_TransferCardReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so the navigation is moved onto the main
            // thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var loginPage = new Galridex_LoginPage();
                // The login page is inserted below the current root, so PopToRootAsync ends with
                // it as the only remaining page.
                this.Navigation.InsertPageBefore(loginPage, this.Navigation.NavigationStack[0]);
                    await this.Navigation.PopToRootAsync();

            });
        }
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation continue after the timer is
            // stopped.
            return false;
        }

        private void Btn_Getpic_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            Btn_GetpicIndicator.IsVisible = true;
            Btn_GetpicIndicator.IsBusy = true;
            Btn_Getpic.IsEnabled = false;
            Btn_Getpic_LB1.IsVisible = false;
            Btn_Getpic_LB2.IsVisible = false;

            // The busy indicator and button changes above are made on the UI thread before the
            // work starts on the new thread.
            Thread thrd = new Thread(Btn_Getpic_ClickAsync);
            thrd.Start();
        }

        private void Btn_GetText_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            Btn_GetTextIndicator.IsVisible = true;
            Btn_GetTextIndicator.IsBusy = true;
            Btn_GetText.IsEnabled = false;
            Btn_GetText_LB1.IsVisible = false;
            Btn_GetText_LB2.IsVisible = false;
            Thread thrd = new Thread(Btn_GetText_ClickAsync);
            thrd.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();

            this.Navigation.PopAsync();

        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            this.Navigation.PopToRootAsync();
        }
    }
}
