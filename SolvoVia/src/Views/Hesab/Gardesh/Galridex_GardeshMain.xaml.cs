/*
 * Shows an account's turnover screen. The constructor picks the current account from a shared
 * list, binds it and a from/to date view model to parts of the page, and starts a one-shot session
 * timer. The timer is started again whenever the page appears and is stopped by most button
 * handlers and by the back button; if it fires, the navigation stack is reset to a new login page.
 * The list, date-range and PDF buttons each hide their label, show a busy indicator and disable a
 * button, then either call a display or PDF method directly or first validate input on a separate
 * thread. Validation failures and exceptions are reported on the main thread, where the button
 * state is restored.
 */
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using NodaTime;
using System;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_GardeshMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Returning false lets the platform carry out its default back navigation; the timer is
        /// stopped first so it cannot fire after the page is gone.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread rather than the UI thread,
        /// which is why its handler marshals its work to the main thread.
        /// </summary>
        Timer LogoutTimer = new Timer();
        public Galridex_GardeshMain(int SelectedHesab)
        {
            InitializeComponent();
            Appearing += Galridex_GardeshMain_Appearing; ;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            // Interval is in milliseconds, so Config.SessionTimeOut is read as milliseconds; with
            // AutoReset false the timer fires once per Start.
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();

            // Field initializers run before this constructor body, so model already exists here;
            // CurrentHesab is filled from StaticModels.Hesabsource only while it is still null,
            // using SelectedHesab as the index.
            if (model.CurrentHesab == null)
            {
                model.CurrentHesab = StaticModels.Hesabsource[SelectedHesab];
            }

            CurentHesabView.BindingContext = model;
            FromToDateFrame.BindingContext = gardeshFromToDateViewModel;
        }
        private void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            MainThread.BeginInvokeOnMainThread(
                  async () =>
                  {
                      LogoutTimer.Stop();
                      Galridex_LoginPage fg = new Galridex_LoginPage();
                      // Inserting the login page before the current root makes it the new root, so
                      // PopToRootAsync removes every other page and leaves only the login page.
                      Navigation.InsertPageBefore(fg, Navigation.NavigationStack[0]);
                      await Navigation.PopToRootAsync();
                  });
        }

        private void Galridex_GardeshMain_Appearing(object sender, EventArgs e)
        {
            // Handlers stop the timer before they navigate or start work, and this puts it back
            // into the running state whenever the page is shown again.
            LogoutTimer.Start();
        }

        /// <summary>
        /// The same instance is passed to Galridex_HesabSelect and bound to CurentHesabView, so
        /// both work on one object.
        /// </summary>
        HesabSourceViewModel model = new HesabSourceViewModel();
        /// <summary>
        /// Bound to FromToDateFrame; the date-range handlers read FromDate and ToDate from it on a
        /// background thread.
        /// </summary>
        GardeshFromToDateViewModel gardeshFromToDateViewModel = new GardeshFromToDateViewModel();
        private async void Btn_Hesab_Clicked(object sender, EventArgs e)
        {


            LogoutTimer.Stop();
            try
            {
                // Disabling the button while the modal is pushed keeps repeated taps from pushing
                // it twice; the await returns once the push has finished, not when the modal is
                // closed.
                Btn_Hesab.IsEnabled = false;
                Galridex_HesabSelect fg = new Galridex_HesabSelect(model);
                await Navigation.PushModalAsync(fg, true);
                Btn_Hesab.IsEnabled = true;
            }
            catch
            {
                // Any exception from creating or pushing the modal lands here, and the button is
                // re-enabled so the user can try again.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Hesab.IsEnabled = true;
            }
        }
        private void Btn_Show_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Btn_Hesab is disabled, not this button, while ShowTopN runs on the UI thread; this
            // handler does not restore any of these controls itself.
            Btn_ShowIndicator.IsVisible = true;
            Btn_ShowIndicator.IsBusy = true;
            Btn_Hesab.IsEnabled = false;
            Btn_ShowLabel.IsVisible = false;
            ShowTopN();
        }
        private void Btn_FromDate_Clicked(object sender, EventArgs e)
        {

        }

        private void Btn_ToDate_Clicked(object sender, EventArgs e)
        {

        }

        private void Btn_ShowFromToDate_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowFromToDateIndicator.IsVisible = true;
            Btn_ShowFromToDateIndicator.IsBusy = true;
            Btn_ShowFromToDate.IsEnabled = false;
            Btn_ShowFromToDateLabel.IsVisible = false;
            // Validation and ShowFromToDate run on a new dedicated thread, so every UI change made
            // from it goes through MainThread.BeginInvokeOnMainThread.
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    // If either date fails IsPersianDate or the from date is after the to date, the
                    // popup in the else branch below is shown.
                    bool CheckFromDate = gardeshFromToDateViewModel.FromDate.IsPersianDate();
                    bool CheckToDate = gardeshFromToDateViewModel.ToDate.IsPersianDate();
                    // && short-circuits, so the Date comparison runs only when both values pass
                    // IsPersianDate; equal from and to dates are accepted.
                    if (CheckFromDate && CheckToDate && gardeshFromToDateViewModel.FromDate.Date <= gardeshFromToDateViewModel.ToDate.Date)
                    {
                        // On this path the handler itself leaves the button disabled and the
                        // indicator busy.
                        ShowFromToDate();
                    }
                    else
                    {
                        // This branch is reached when one of the two dates is not a valid Persian date or
                        // the from date is after the to date.
                        MainThread.BeginInvokeOnMainThread(
                                           () =>
                                           {
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "تاریخ سمت راست باید کمتر از چپ باشد.";
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                               // popupnotification shows the emptyGardeshMessage
                                               // label just set; the button, indicator and label
                                               // are then returned to their idle state.
                                               popupnotification.IsOpen = true;
                                               Btn_ShowFromToDate.IsEnabled = true;
                                               Btn_ShowFromToDateIndicator.IsVisible = false;
                                               Btn_ShowFromToDateIndicator.IsBusy = false;
                                               Btn_ShowFromToDateLabel.IsVisible = true;
                                           });
                    }

                }
                catch
                {
                    // An exception from validation or from ShowFromToDate comes here, and the
                    // controls are reset the same way as for invalid dates.
                    MainThread.BeginInvokeOnMainThread(
                  () =>
                  {
                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                      Btn_ShowFromToDate.IsEnabled = true;
                      Btn_ShowFromToDateIndicator.IsVisible = false;
                      Btn_ShowFromToDateIndicator.IsBusy = false;
                      Btn_ShowFromToDateLabel.IsVisible = true;
                  });
                }
            });

            th.Start();
        }

        /// <summary>
        /// This builds the same date range as the from/to view. The PDF is saved to the cache
        /// folder and opened with the launcher.
        /// </summary>
        private async void Btn_ShowFromToDateGetPdf_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowFromToDateGetPdfIndicator.IsVisible = true;
            Btn_ShowFromToDateGetPdfIndicator.IsBusy = true;
            Btn_ShowFromToDateGetPdf.IsEnabled = false;
            Btn_ShowFromToDateGetPdfLabel.IsVisible = false;
            // Same validation and reset as the date-range handler, but GetFromToDatePdf is called
            // on the worker thread and this button's own controls are restored.
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    bool CheckFromDate = gardeshFromToDateViewModel.FromDate.IsPersianDate();
                    bool CheckToDate = gardeshFromToDateViewModel.ToDate.IsPersianDate();
                    if (CheckFromDate && CheckToDate && gardeshFromToDateViewModel.FromDate.Date <= gardeshFromToDateViewModel.ToDate.Date)
                    {
                        GetFromToDatePdf();
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(
                                           () =>
                                           {
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).Text = "تاریخ سمت راست باید کمتر از چپ باشد.";
                                               ((Label)this.FindByName<Label>("emptyGardeshMessage")).HorizontalTextAlignment = TextAlignment.Center;
                                               popupnotification.IsOpen = true;
                                               Btn_ShowFromToDateGetPdf.IsEnabled = true;
                                               Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                                               Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                                               Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                                           });
                    }

                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(
                  () =>
                  {
                      DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                      Btn_ShowFromToDateGetPdf.IsEnabled = true;
                      Btn_ShowFromToDateGetPdfIndicator.IsVisible = false;
                      Btn_ShowFromToDateGetPdfIndicator.IsBusy = false;
                      Btn_ShowFromToDateGetPdfLabel.IsVisible = true;
                  });
                }
            });

            th.Start();
        }


        private async void Btn_ShowTopNGetPdf_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Btn_ShowTopNGetPdfIndicator.IsVisible = true;
            Btn_ShowTopNGetPdfIndicator.IsBusy = true;
            Btn_ShowTopNGetPdf.IsEnabled = false;
            Btn_ShowTopNGetPdfLabel.IsVisible = false;
            System.Threading.Thread th = new System.Threading.Thread(async () =>
            {
                try
                {
                    string _TopN = "0";
                    int _EdgeMinimum = 50;
                    int _EdgeMaximum = 300;
                    // The chosen item of Cmb_TopN is used if it is a string; with nothing chosen
                    // the count defaults to 50.
                    if (Cmb_TopN.SelectedItem as string != null)
                    {
                        _TopN = Cmb_TopN.SelectedItem as string;
                    }
                    else
                    {
                        _TopN = "50";
                    }

                    // Clamps the count to 50..300: "20" becomes "50", "500" becomes "300" and
                    // "120" stays "120". A non-numeric entry makes Convert.ToInt32 throw a
                    // FormatException, which lands in the catch below.
                    if (Convert.ToInt32(_TopN) <= _EdgeMinimum)
                    {
                        _TopN = _EdgeMinimum.ToString();
                    }
                    if (Convert.ToInt32(_TopN) > _EdgeMaximum)
                    {
                        _TopN = _EdgeMaximum.ToString();
                    }


                    // GetTopNPdf receives the clamped count as a string, still on the worker
                    // thread.
                    GetTopNPdf(_TopN);
                }
                catch
                {
                    MainThread.BeginInvokeOnMainThread(
                      () =>
                      {
                          DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                          Btn_ShowTopNGetPdf.IsEnabled = true;
                          Btn_ShowTopNGetPdfIndicator.IsVisible = false;
                          Btn_ShowTopNGetPdfIndicator.IsBusy = false;
                          Btn_ShowTopNGetPdfLabel.IsVisible = true;
                      });
                }
            });

            th.Start();
        }

        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            // The timer is stopped before leaving so that it cannot fire later and reset
            // navigation from a page that is no longer shown.
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            // Home pops back to the root page, and the timer is stopped first for the same reason
            // as Back.
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }


    }



}
