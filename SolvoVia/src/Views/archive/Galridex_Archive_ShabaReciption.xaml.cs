/*
 * Shows a read-only receipt for one archived transfer, filling the labels and private fields from
 * an ArchiveListItem in the constructor and choosing a bank logo from the destination id. A
 * one-shot timer, started in the constructor and again on every Appearing, acts as a session
 * timeout that sends the user to a new login page. The back button, Back and Home handlers stop
 * that timer before navigating away.
 */
using DNTPersianUtils.Core;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_ShabaReciption : FormsControls.Base.AnimationPage
    {
        #region Variables ...
        private string DestinationName;
        private string CardDestination;
        private long Price;
        private string Description;
        private string Date;
        private string RefID; //From ArchiveList
        private long Karmozd; //From ArchiveList
        private string BankName;
        private string SourceId;
        readonly CultureInfo englishUSCulture = new CultureInfo("en-US");
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        #endregion

        #region Constructor ...
        public Galridex_Archive_ShabaReciption(ArchiveListItem archiveItem)
        {
            InitializeComponent();

            LogoutTimer.Elapsed += new ElapsedEventHandler(LogoutTimer_Elapsed);
            LogoutTimer.Interval = Config.SessionTimeOut; //initial Timer
            // With AutoReset off, the timer fires once per Start, so each Appearing restarts one
            // full timeout period.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start(); //Timer Started
            Appearing += Galridex_Archive_ShabaReciption_Appearing;

            Lbl_SourceID.Text = archiveItem.SourceId; SourceId = archiveItem.SourceId;
            Karmozd = (int)archiveItem.Charge;
            Price = (long)archiveItem.Price;
            Description = Lbl_Description.Text = archiveItem.Description;
            CardDestination = Lbl_Destination.Text = archiveItem.DestinationId;
            Lbl_Karmozd.Text = ((int)archiveItem.Charge).ToString("n0", englishUSCulture);
            BankName = Lbl_BankName.Text = archiveItem.BankName;
            DestinationName = Lbl_DestinationName.Text = archiveItem.DestinationName;
            Lbl_Price.Text = ((long)archiveItem.Price).ToString("n0", englishUSCulture);
            // Integer division by 10 turns the price into toman before it is spelled out in
            // Persian words, e.g. 125005 becomes 12500 and the remainder is dropped.
            Lbl_PriceFA.Text = HumanReadableInteger.NumberToText((long)archiveItem.Price / 10, Language.Persian) + " تومان ";
            Date = Lbl_Datetime.Text = archiveItem.PersianDate;
            // SanadId must hold a value, or Value throws and the page is never built.
            RefID = Lbl_Rahgiri.Text = archiveItem.SanadId.Value.ToString();
            // For a destination such as "IR120170…", removing "ir" leaves "120170…" and
            // Substring(2, 3) gives "017", parsed as bank code 17; a shorter or non-numeric id
            // throws here.
            var BankImage = UserUtility.bankImages.Where(x => x.BankCode == Convert.ToInt32(archiveItem.DestinationId.ToLower().Replace("ir", "").Substring(2, 3), englishUSCulture)).FirstOrDefault();

            if (BankImage != null)
            {
                // Code 17 loads "b17.png"; with no matching bank, the image source is left unset.
                Img_BankImage.Source = "b" + BankImage.BankCode + ".png";

            }
        }
        #endregion

        private void Galridex_Archive_ShabaReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs off the UI thread, so navigation is marshalled to the main thread.
            MainThread.BeginInvokeOnMainThread(new Action(async () =>
            {
                LogoutTimer.Stop();

                //Free up some memory. set Login page as basepage
                var controllerPage = new Galridex_LoginPage();
                // Inserting before the current first page makes the login page the new root, so
                // PopToRootAsync lands on it.
                Navigation.InsertPageBefore(controllerPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            }));
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead.
            return false;
        }

        #region Events ...
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
        #endregion

    }

}
