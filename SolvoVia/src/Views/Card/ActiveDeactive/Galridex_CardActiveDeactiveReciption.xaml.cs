/*
 * Shows the details of a card source model and logs the user out after a period of inactivity. A
 * one-shot timer starts when the page is built and again each time the page appears, and every
 * button or back-key exit stops it first. If it fires, the navigation stack is replaced with a
 * login page.
 */
using SolvoVia.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SolvoVia.Views.Card.ActiveDeactive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_CardActiveDeactiveReciption : FormsControls.Base.AnimationPage
    {
        CardSourceViewModel CardSourcemodel;
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        public Galridex_CardActiveDeactiveReciption(CardSourceViewModel Source)
        {
            InitializeComponent();
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // AutoReset is false, so the timer fires at most once for each Start call.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            Appearing += Galridex_CardActiveDeactiveReciption_Appearing;
            try
            {
                CardSourcemodel = Source;
                CurentHesabView.BindingContext = CardSourcemodel;
            }
            catch
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            return false;
        }

        private void Galridex_CardActiveDeactiveReciption_Appearing(object sender, EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the navigation calls are sent to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(new Action(async () => {
                LogoutTimer.Stop();
                 var login = new Galridex_LoginPage();
                // Putting the login page before the current root and then popping to root leaves
                // login as the only page on the stack.
                Navigation.InsertPageBefore(login, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            }));
        }
        private void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            // Removes the page just below this one, so that the pop returns two levels. For
            // example, the stack [A, B, this] ends as [A].
            Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count-2]);
            Navigation.PopAsync();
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
    }
}
