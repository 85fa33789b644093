/*
 * Shows the user's saved favorites in three lists and lets the user rename or delete one, with an
 * inactivity timer that sends the user back to a login page. Favorites are loaded by
 * FavoriteListViewModel.GetFavorites on a background thread. Then, on the main thread, the three
 * lists are bound and the shimmer placeholder is hidden. This load runs at construction, on
 * Appearing when FavoriteListViewModel.AddRecord is set, and after a delete. Btn_Select_Clicked
 * stores the tapped item's tag in selectedFav, which the edit and delete handlers then use, so a
 * selection must come first.
 */
using System;
using System.Linq;
using System.Threading;
using SolvoVia.Controls;
using SolvoVia.Helper;
using SolvoVia.ViewModels;
using FormsControls.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        /// <summary>
        /// Single-shot session timer that runs for Config.SessionTimeOut; if no handler restarts it
        /// before it elapses, LogoutTimer_Elapsed ends the session.
        /// </summary>
        System.Timers.Timer LogoutTimer = new System.Timers.Timer();
        FavoriteListViewModel model = new FavoriteListViewModel();
        Galridex_FavoriteList.EditBoxModelClass EditBoxModel = new EditBoxModelClass();
        /// <summary>
        /// ButtonTag of the favorite last chosen in Btn_Select_Clicked; the edit handlers parse it
        /// as a Guid, and it is sent as the id to delete or update.
        /// </summary>
        string selectedFav = "";
        public Galridex_FavoriteList()
        {
            InitializeComponent();


            FavoriteLists.BindingContext = model;


            this.Appearing += Galridex_FavoriteList_Appearing;

            LogoutTimer.Elapsed += LogoutTimer_Elapsed;
            LogoutTimer.Interval = Config.SessionTimeOut;
            // With AutoReset false the timer fires at most once per Start, so each user action
            // must restart it to extend the session.
            LogoutTimer.AutoReset = false;
            LogoutTimer.Start();
            ShimmerMain.IsActive = true;
            // GetFavorites runs off the UI thread so loading does not freeze the page; controls
            // are only touched inside BeginInvokeOnMainThread.
            Thread TWithAnonMethodWithName = new Thread(delegate ()
            {

                model.GetFavorites();
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    ShimmerMain.IsActive = false;
                    ListCardFavorite.ItemsSource = model.CardFavoriteModels;
                    ListHesabFavorite.ItemsSource = model.HesabFavoriteModels;
                    ListShebaFavorite.ItemsSource = model.ShebaFavoriteModels;
                });
            });
            TWithAnonMethodWithName.Start();
        }

        protected override bool OnBackButtonPressed()
        {
            LogoutTimer.Stop();
            // Returning false lets the default back navigation go ahead, after the timer is
            // stopped so it cannot fire once this page has left.
            return false;
        }

        void LogoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LogoutTimer.Stop();
                var page = new Galridex_LoginPage();
                // Inserting the login page beneath the current root and then popping to root
                // leaves the login page as the only page on the stack.
                this.Navigation.InsertPageBefore(page, Navigation.NavigationStack[0]);
                await Navigation.PopToRootAsync();

            });
        }

        void Galridex_FavoriteList_Appearing(object sender, EventArgs e)
        {
            // Restarts the countdown whenever the page is shown again, such as after returning
            // from Galridex_FavoriteAdd, whose handler stopped it.
            LogoutTimer.Start();
            // The static AddRecord flag causes a reload only when it is set, and it is reset to
            // false once the new lists are bound.
            if (FavoriteListViewModel.AddRecord)
            {
                ShimmerMain.IsActive = true;
                Thread TWithAnonMethodWithName = new Thread(delegate ()
                {

                    model.GetFavorites();
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        ShimmerMain.IsActive = false;
                        ListCardFavorite.ItemsSource = model.CardFavoriteModels;
                        ListHesabFavorite.ItemsSource = model.HesabFavoriteModels;
                        ListShebaFavorite.ItemsSource = model.ShebaFavoriteModels;
                        FavoriteListViewModel.AddRecord = false;

                    });
                });
                TWithAnonMethodWithName.Start();
            }
        }

        void Model_OnGetFavoriteListError(Exception ex)
        {
        }

        void Model_OnGetFavoriteListComplete()
        {
            // Hides the loading placeholder once the list is complete.
            ShimmerMain.IsActive = false;
        }

        void Btn_Back_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopAsync();
        }

        void Btn_Home_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            Navigation.PopToRootAsync();
        }
        async void Btn_AddFavorite_Clicked(object sender, EventArgs e)
        {

            LogoutTimer.Stop();
            Btn_AddFavorite.IsEnabled = false;
            var favForm = new Galridex_FavoriteAdd();
            Navigation.PushAsync(favForm, true);
            Btn_AddFavorite.IsEnabled = true;
        }

        void Btn_Edit_Clicked(object sender, EventArgs e)
        {
            // Stop followed by Start resets the countdown to a full interval; the other popup
            // handlers use the same pair.
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // Looks up the selected favorite by Guid in the shared StaticModels.FavoriteSource;
            // First throws if no entry matches. Its account text and description fill the edit
            // popup.
            var x = StaticModels.FavoriteSource.Where(c => c.UidFavoritBankAccount == Guid.Parse(selectedFav)).First();
            EditBoxModel.FavoriteContent = x.DefinitionAccountForBinding;
            EditBoxModel.FavoriteName = x.Description;
            popUpEdit.BindingContext = EditBoxModel;
            popUpChooseAction.IsOpen = false;
            popUpEdit.IsOpen = true;
        }

        void Btn_DeleteFav_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            popUpChooseAction.IsOpen = false;
            PopupnoComfirmDelete.IsOpen = true;
        }
        void Btn_Select_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            // The tapped button's tag identifies the favorite; the choice popup then offers edit
            // or delete for it.
            selectedFav = ((SfButtonWithtag)sender).ButtonTag;
            popUpChooseAction.IsOpen = true;
        }

        async void Btn_ConFirmDelete_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {

                ShimmerMain.IsActive = true;
                var wsdal = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // The delete request runs on the UI thread; the lists are then reloaded from the
                // model rather than removing the item locally.
                var result = wsdal.DeleteFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode, selectedFav);
                PopupnoComfirmDelete.IsOpen = false;
                ShimmerMain.IsActive = true;


                Thread TWithAnonMethodWithName = new Thread(delegate ()
                {
                    model.GetFavorites();
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        ShimmerMain.IsActive = false;
                        ListCardFavorite.ItemsSource = model.CardFavoriteModels;
                        ListHesabFavorite.ItemsSource = model.HesabFavoriteModels;
                        ListShebaFavorite.ItemsSource = model.ShebaFavoriteModels;
                    });
                });
                TWithAnonMethodWithName.Start();
            }
            catch (Exception)
            {
                // On any exception the shimmer and the confirmation popup are both closed so the
                // page is usable again; no message is shown.
                ShimmerMain.IsActive = false;
                PopupnoComfirmDelete.IsOpen = false;
            }
        }

        void Btn_CancleDelete_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            PopupnoComfirmDelete.IsOpen = false;
        }

        private void Btn_ConFirmEdit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();
            LogoutTimer.Start();
            try
            {
                ShimmerMain.IsActive = true;
                var x = StaticModels.FavoriteSource.Where(c => c.UidFavoritBankAccount == Guid.Parse(selectedFav)).First();


                var wsdal = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var result = wsdal.UpdateFavorit_BankAccount(Settings.Username, Settings.Password, Settings.HashDeviceID, x.DefinitionAccount, EditBoxModel.FavoriteName, selectedFav);

                // After the server update the cached entry in FavoriteSource gets the new
                // description, so it matches without a reload.
                x.Description = EditBoxModel.FavoriteName;


                ShimmerMain.IsActive = false;
                popUpEdit.IsOpen = false;
            }
            catch (Exception)
            {

                // On failure only the shimmer is hidden; the edit popup stays open with the typed
                // name.
                ShimmerMain.IsActive = false;
            }
        }


    }
}
