/*
 * Button handlers for a favorites list: each takes the Favorite bound to the tapped button, stores
 * it in the shared singleton's SelectedFav, then toggles its status, deletes it or opens the
 * add-or-edit page.
 */
using SolvoVia.Helpers;
using SolvoVia.Models;
using SolvoVia.ViewModels.Favorite;
using FormsControls.Base;
using SQLite;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_FavoriteList : AnimationPage
    {
        #region Methods

        private void Btn_ChangeStatus_Clicked(object sender, EventArgs e)
        {
            // If the BindingContext is not a Favorite, the as-cast yields null and SelectedFav
            // becomes null.
            FavoriteViewModel.Instance.SelectedFav = ((sender as View).BindingContext as SolvoVia.Models.Favorite);
            ChangeStatus();
        }
        #endregion

        #region Event Handler

        private void Btn_DeleteFav_Clicked(object sender, EventArgs e)
        {
            FavoriteViewModel.Instance.SelectedFav = ((sender as View).BindingContext as SolvoVia.Models.Favorite);
            Delete();
        }
        private void Btn_Edit_Clicked(object sender, EventArgs e)
        {
            FavoriteViewModel.Instance.SelectedFav = ((sender as View).BindingContext as SolvoVia.Models.Favorite);
            // SelectedFav is set before the push, so it is already in place when the new page is
            // built.
            NavigationService.PushAsync(new Galridex_FavoriteAddOrEditView());
        }
        #endregion
    }
}
