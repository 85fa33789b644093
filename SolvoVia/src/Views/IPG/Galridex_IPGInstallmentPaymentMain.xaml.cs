/*
 * Shows the installment payment screen for one loan. It loads the payment gateways into a
 * radio-style list and fetches the offered payment amount for the selected loan from the
 * GalridexWBS service. Each request runs on a worker thread, and its results are sent back to the
 * UI through MainThread. The amount request is driven by CurrentVam changes on
 * VamDestinationmodel, and the loan picker page shares that same model. A one-shot LogoutTimer is
 * restarted on user activity, stopped on navigation away and started again in Appearing; when it
 * runs out, it makes the login page the navigation root.
 */
using SolvoVia.Helper;
using SolvoVia.Views.Loan;
using DNTPersianUtils.Core;
using FormsControls.Base;
using NodaTime;
using NodaTime.Text;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views.IPG
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_IPGInstallmentPaymentMain : AnimationPage
    {
        public ObservableCollection<Ipg> IPGListItemModels { get; private set; }
        /// <summary>
        /// Replaced by each offer request; its LoanID decides whether the amount or an error is
        /// shown.
        /// </summary>
        Offer_Price_For_Loan OfferPrice = new Offer_Price_For_Loan();
        ViewModels.Loan.VamDestinationViewModel VamDestinationmodel = new ViewModels.Loan.VamDestinationViewModel();
        /// <summary>
        /// Used as PriceEntry's culture so the amount is parsed and formatted with en-US number
        /// rules.
        /// </summary>
        System.Globalization.CultureInfo englishUSCulture = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// Set to AutoReset false in the constructor, so it fires once per Start; handlers call
        /// Stop then Start to restart the full countdown.
        /// </summary>
        Timer LogoutTimer = new Timer();
        List<Ipg> ipgLists = new List<Ipg>();
        /// <summary>
        /// Holds the gateway chosen in the list; it becomes null if nothing auto-selects or the
        /// selection is cleared.
        /// </summary>
        Ipg CurrentIPG = new Ipg();
        public Galridex_IPGInstallmentPaymentMain(long selected)
        {
            InitializeComponent();
            Appearing += Galridex_InstallmentPaymentMain_Appearing;

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            PriceEntry.Culture = englishUSCulture;


            // The handler is attached before CurrentVam is assigned, so the view model's change
            // notification for the initial loan can start the offer request.
            VamDestinationmodel.PropertyChanged += VamDestinationmodel_PropertyChanged;
            // This looks up the loan whose VamID matches the constructor argument, giving null if
            // none matches.
            VamDestinationmodel.CurrentVam = ViewModels.StaticModels.Vamsource.Where(x => x.VamID == selected).FirstOrDefault();



            CurentVamView.BindingContext = VamDestinationmodel;

            // The shimmer stays active until the offer request finishes, whether it succeeds or
            // fails.
            ShimmerMain.IsActive = true;
            System.Threading.Thread thrd = new System.Threading.Thread(delegate ()
            {
                FillListIPG();
            });
            thrd.Start();
            // FillListIPG is started both from a separate thread and directly here. Each call
            // starts its own worker thread, and each one writes ipgLists, IPGListItemModels and
            // CurrentIPG.
            FillListIPG();

        }
        #region FillPickers
        public void FillListIPG()
        {
            System.Threading.Thread thrd = new System.Threading.Thread(delegate ()
            {
              try
              {
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                ipgLists = galridexWBS.GetIPG(
                    Settings.Username,
                    Settings.Password,
                    Settings.HashDeviceID);

                // One shared key puts every gateway in the same radio group, so selecting one
                // deselects the others.
                Syncfusion.XForms.Buttons.SfRadioGroupKey groupKey = new Syncfusion.XForms.Buttons.SfRadioGroupKey();
                foreach (var item in ipgLists)
                {
                    item.GroupKey = groupKey;
                }
                IPGListItemModels = new ObservableCollection<Ipg>(ipgLists);
                // The first gateway flagged AutoSelect is preselected; if none is flagged, the
                // result is null and nothing is selected.
                CurrentIPG = ipgLists.Where(x => x.AutoSelect == true).FirstOrDefault();
                MainThread.BeginInvokeOnMainThread(new Action(async () =>
                {
                    IPGList.ItemsSource = IPGListItemModels;
                    IPGList.SelectedItem = CurrentIPG;
                    // An empty reply still clears the list and shows an error label instead of an
                    // alert.
                    if (ipgLists.Count == 0)
                    {
                        LA_Error.Text = "درگاهی برای پرداخت تعریف نشده است";
                        LA_Error.IsVisible = true;
                    }
                }));
              }
              catch
              {
                    // A failed or refused gateway request ends here instead of on the worker
                    // thread.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    });
              }
            });
            thrd.Start();

        }
        #endregion
        #region Events




        private void IPGList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection passes null here, so CurrentIPG can be null.
            CurrentIPG = ((Ipg)e.SelectedItem);
        }
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false keeps the default back navigation; the timer is stopped first so it
            // cannot fire after the page is left.
            return false;
        }




        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so navigation is marshalled to the main thread.
            MainThread.BeginInvokeOnMainThread(new Action(async () =>
            {
                LogoutTimer.Stop();
                var page = new Galridex_LoginPage();
                // Inserting the login page before the current root makes it the new root, so
                // PopToRootAsync lands on login and drops every other page.
                Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            }));
        }

        private void Galridex_InstallmentPaymentMain_Appearing(object sender, EventArgs e)
        {
            // Restarts the countdown when the page shows again, for example after the loan picker
            // modal closes.
            LogoutTimer.Start();
        }






        #region Vam
        private void VamDestinationmodel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the model counts as activity and restarts the countdown; only
            // a CurrentVam change triggers a request.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            if (e.PropertyName == nameof(VamDestinationmodel.CurrentVam))
            {
                System.Threading.Thread thrd = new System.Threading.Thread(delegate ()
                {
                    try
                    {
                        GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

                        OfferPrice = galridexWBS.Offer_Price_For_LoanPayment(Settings.Username, Settings.Password, Settings.HashDeviceID, VamDestinationmodel.CurrentVam.VamID);
                        // A LoanID above zero means the server found the loan; any other value
                        // shows the invalid-loan label. In both cases the shimmer stops and
                        // Btn_Vam is re-enabled.
                        if (OfferPrice.LoanID > 0)
                        {



                            MainThread.BeginInvokeOnMainThread(new Action(async () =>
                            {
                                Btn_Vam.IsEnabled = true;
                                PriceEntry.Value = OfferPrice.OfferPricePayment;

                                ShimmerMain.IsActive = false;


                            }));
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(new Action(async () =>
                            {
                                Btn_Vam.IsEnabled = true;
                                LA_Error.Text = "شماره وام صحیح نمی باشد";
                                LA_Error.IsVisible = true;
                                ShimmerMain.IsActive = false;
                            }));
                        }

                    }
                    catch
                    {

                        // A thrown request, including one for a null CurrentVam, ends here. It
                        // stops the shimmer and shows an alert.
                        MainThread.BeginInvokeOnMainThread(new Action(() =>
                        {
                            ShimmerMain.IsActive = false;
                            DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                        }));
                    }

                });
                thrd.Start();


            }
        }



        #endregion
        #region AllButtonsClick
        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // This swaps the button label for a busy indicator and disables the button while the
            // worker thread submits the payment.
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Submit.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);

            System.Threading.Thread thrd = new System.Threading.Thread(() => SubmitPayment(galridexWBS));
            thrd.Start();
        }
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

        private void PriceEntry_ValueChanged(object sender, Syncfusion.SfNumericTextBox.XForms.ValueEventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                // A null e.Value throws inside the try, and the empty catch leaves the label
                // unchanged.
                if (!string.IsNullOrWhiteSpace(e.Value.ToString()))
                {
                    // The value is divided by 10 using integer division before being spelled out
                    // in Persian. For example, 125 becomes 12, and any value below 10 gives 0 and
                    // clears the label.
                    long priceNedded = Convert.ToInt64(e.Value) / 10;
                    if (priceNedded > 0)
                        LA_PersianPrice.Text = priceNedded.NumberToText(Language.Persian) + " تومان ";
                    else
                        LA_PersianPrice.Text = "";
                }
                else
                    LA_PersianPrice.Text = "";
            }
            catch { }
        }

        private async void Btn_Vam_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            try
            {
                Btn_Vam.IsEnabled = false;

                // The picker gets the same view model, so a CurrentVam change made there reaches
                // VamDestinationmodel_PropertyChanged and reloads the offer.
                var page = new Galridex_VamSelect(VamDestinationmodel, 1);
                await Navigation.PushModalAsync(page, true);
                // PushModalAsync completes once the modal is shown, so the button is re-enabled
                // while the picker is still open.
                Btn_Vam.IsEnabled = true;
            }
            catch
            {
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Vam.IsEnabled = true;

            }
        }

        #endregion
        #endregion
    }
}
