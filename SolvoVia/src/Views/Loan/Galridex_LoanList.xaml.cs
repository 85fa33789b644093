/*
 * Shows the loan entries for one selected item. The constructor binds that item to the header view
 * and asks the list view model to load its entries while a shimmer placeholder is shown. The view
 * model's LoadComplete and LoadFailed events hide the shimmer again. A one-shot session timer runs
 * while the page is visible; when it fires, a login page becomes the root of the stack and the app
 * returns to it. Opening the selection modal subscribes to the selection model's PropertyChanged,
 * so the next change reloads the list.
 */
using SolvoVia.ViewModels;
using SolvoVia.ViewModels.Loan;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_LoanList : AnimationPage
    {
        VamDestinationViewModel VamDestinationmodel = new VamDestinationViewModel();
        GhestViewModel model = new GhestViewModel();
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();

        public Galridex_LoanList(long selected)
        {
            InitializeComponent();
            this.Appearing += Galridex_LoanList_Appearing;
            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset off the timer fires once per Start, and Appearing starts it again
            // each time the page is shown.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            // Takes the first entry in the shared source whose VamID equals the id passed in.
            VamDestinationmodel.CurrentVam = StaticModels.Vamsource.Where(x => x.VamID == selected).FirstOrDefault();
            CurentVamView.BindingContext = VamDestinationmodel;
            GhestLists.BindingContext = model;
            model.LoadComplete += Model_LoadComplete;
            model.LoadFailed += Model_LoadFailed;
            ShimmerMain.IsActive = true;
            model.GetGhestOfVam(VamDestinationmodel.CurrentVam.VamID);
        }

        private void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a pool thread, so the navigation is marshalled to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                Galridex_LoginPage galridex_LoginPage = new Galridex_LoginPage();
                // Inserting before the current root makes the login page the new root, so
                // PopToRootAsync lands on it.
                Navigation.InsertPageBefore(galridex_LoginPage, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead once the timer is stopped.
            return false;
        }

        private void Galridex_LoanList_Appearing(object sender, System.EventArgs e)
        {
            LogoutTimer.Start();
        }

        private void VamDestinationmodel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unsubscribing first means only the first change after a selection reloads the list.
            // Btn_Vam_Clicked subscribes again on every click.
            VamDestinationmodel.PropertyChanged -= VamDestinationmodel_PropertyChanged;
            ShimmerMain.IsActive = true;
            System.Threading.Thread th = new System.Threading.Thread(() =>
            {
                model.GetGhestOfVam(VamDestinationmodel.CurrentVam.VamID);
            });
            th.Start();

        }

        private void Model_LoadFailed()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                ShimmerMain.IsActive = false;
            });
        }

        private void Model_LoadComplete()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                ShimmerMain.IsActive = false;
            });
        }

        private async void Btn_Vam_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LogoutTimer.Stop();
                // The handler is attached before the modal opens so that a change made there
                // triggers the reload.
                VamDestinationmodel.PropertyChanged += VamDestinationmodel_PropertyChanged;
                Btn_Vam.IsEnabled = false;
                Galridex_VamSelect galridex_VamSelect = new Galridex_VamSelect(VamDestinationmodel);
                await Navigation.PushModalAsync(galridex_VamSelect, true);
                Btn_Vam.IsEnabled = true;
            }
            catch
            {
                // Any failure while opening the modal shows an alert and re-enables the button.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_Vam.IsEnabled = true;
            }

        }

        private void Btn_Back_Clicked(object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }

        private void Btn_Home_Clicked(object sender, System.EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
    }
}
