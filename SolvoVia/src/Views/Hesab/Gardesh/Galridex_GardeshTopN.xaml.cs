/*
 * Shows an account's turnover page. One constructor loads the latest TopN entries and the other
 * loads entries between two dates. Each starts a background thread that fills the shared viewModel
 * and then goes back to the main thread to turn off the shimmer placeholder. A one-shot logout
 * timer starts in the constructor and restarts on each Appearing. When it elapses, it makes the
 * login page the navigation root and pops to it. The back and home buttons stop the timer before
 * leaving.
 */
using SolvoVia.ViewModels;
using FormsControls.Base;
using System;
using System.Timers;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_GardeshTopN : AnimationPage
    {
        Thread Th1;
        hesabModel CurrentHesab;
        /// <summary>
        /// AutoReset is set to false, so the timer fires at most once per Start.
        /// </summary>
        readonly System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        GardeshViewModel viewModel = new GardeshViewModel();
        public Galridex_GardeshTopN(hesabModel hesab, int TopN)
        {
            InitializeComponent();
            Appearing += Galridex_GardeshTopN_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;

            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            ShimmerMain.IsActive = true;
            try
            {
                CurrentHesab = hesab;
                Th1 = new Thread(new ParameterizedThreadStart(GetgardeshTopN));

                Gardesh.BindingContext = viewModel;
                CurentHesabView.BindingContext = CurrentHesab;

                // The anonymous object is read through dynamic in GetgardeshTopN, so its property
                // names must stay HesabID, HesabType and TopN.
                Th1.Start(new { CurrentHesab.HesabType, HesabID = CurrentHesab.hesabID, TopN });
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }

        /// <summary>
        /// Returning false lets the default back navigation go ahead once the timer is stopped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        /// <summary>
        /// Elapsed is raised off the UI thread, so navigation is marshalled to the main thread.
        /// </summary>
        void LogoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () => {
                LogoutTimer.Stop();

                Page LogoutView = new Galridex_LoginPage();

                // Inserting the login page before stack entry 0 makes it the new root, so
                // PopToRootAsync ends on it.
                Navigation.InsertPageBefore(LogoutView, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }
        /// <summary>
        /// Restarting on Appearing resets the session countdown whenever the page is shown again,
        /// such as after returning from a pushed page.
        /// </summary>
        private void Galridex_GardeshTopN_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }
        public Galridex_GardeshTopN(hesabModel hesab, DateTime FromDate, DateTime ToDate)
        {
            InitializeComponent();
            Appearing += Galridex_GardeshTopN_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            try
            {
                CurrentHesab = hesab;
                Th1 = new Thread(new ParameterizedThreadStart(GetgardeshFromToDate));

                Gardesh.BindingContext = viewModel;
                CurentHesabView.BindingContext = CurrentHesab;

                // The anonymous object must carry FromDate and ToDate, because
                // GetgardeshFromToDate reads them by name.
                Th1.Start(new { CurrentHesab.HesabType, HesabID = CurrentHesab.hesabID, FromDate, ToDate });
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                return;
            }
        }
        /// <summary>
        /// Runs on Th1, so errors are caught here and the alert is posted to the main thread
        /// instead of touching the UI directly.
        /// </summary>
        void GetgardeshTopN(dynamic GardeshParams)
        {
            try
            {
                // With dynamic arguments, the GetgardeshOfHesab overload is chosen at run time
                // from the types of the values passed in.
                viewModel.GetgardeshOfHesab(GardeshParams.HesabID, GardeshParams.HesabType, GardeshParams.TopN);
                MainThread.BeginInvokeOnMainThread(async () => {
                    ShimmerMain.IsActive = false;
                });
            }
            catch
            {
                MainThread.BeginInvokeOnMainThread(() => {
                    ShimmerMain.IsActive = false;
                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                });
                return;
            }
        }
        void GetgardeshFromToDate(dynamic GardeshParams)
        {
            try
            {
                // The four-argument overload is chosen at run time from the DateTime values in the
                // dynamic parameters.
                viewModel.GetgardeshOfHesab(GardeshParams.HesabID, GardeshParams.HesabType, GardeshParams.FromDate, GardeshParams.ToDate);
                MainThread.BeginInvokeOnMainThread(async () => {
                    ShimmerMain.IsActive = false;
                });
            }
            catch
            {

                MainThread.BeginInvokeOnMainThread(() => {
                    ShimmerMain.IsActive = false;
                    DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                });
                return;
            }
        }
        void Btn_Back_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            // Stopping the timer first keeps it from firing a logout after the page is gone.
            Navigation.PopAsync();
        }

        void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
