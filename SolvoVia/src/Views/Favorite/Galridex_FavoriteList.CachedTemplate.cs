// Moved unchanged out of Galridex_FavoriteList.InitializeComponent.cs (InitializeComponent): the
// popups' and lists' templates through the CachedTemplate_* loaders, found nowhere. The built layout sets
// them from EditPopupTemplate, LoadChooseActionTemplate, InitializePopupDelete and LoadFavoriteItemTemplate.
namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList
    {
        /// <summary>
        /// Each popup view and list gets a DataTemplate built over its own loader, whose root is
        /// this page. Each loader's parentValues is filled, before the template is assigned, with
        /// the template, its own view and popup or list, the enclosing containers, and the page
        /// last.
        /// </summary>
        private void InitializeComponent()
        {
            var notificationLoader = new CachedTemplate_Anim { root = this };
            var notificationTemplate = new DataTemplate(notificationLoader.LoadDataTemplate);
            notificationLoader.parentValues = new object[] { notificationTemplate, notificationView, notificationPopup, rootGrid, this };
            notificationView.ContentTemplate = notificationTemplate;
            var chooseActionLoader = new CachedTemplate_Anim1 { root = this };
            var chooseActionTemplate = new DataTemplate(chooseActionLoader.LoadDataTemplate);
            chooseActionLoader.parentValues = new object[] { chooseActionTemplate, chooseActionView, chooseActionPopup, rootGrid, this };
            chooseActionView.ContentTemplate = chooseActionTemplate;
            var confirmDeleteLoader = new CachedTemplate_Anim2 { root = this };
            var confirmDeleteTemplate = new DataTemplate(confirmDeleteLoader.LoadDataTemplate);
            confirmDeleteLoader.parentValues = new object[] { confirmDeleteTemplate, confirmDeleteView, confirmDeletePopup, rootGrid, this };
            confirmDeleteView.ContentTemplate = confirmDeleteTemplate;
            var editLoader = new CachedTemplate_Anim3 { root = this };
            var editTemplate = new DataTemplate(editLoader.LoadDataTemplate);
            editLoader.parentValues = new object[] { editTemplate, editView, editPopup, rootGrid, this };
            editView.ContentTemplate = editTemplate;
            var cardLoader = new CachedTemplate_BonusTransaction { root = this };
            var cardTemplate = new DataTemplate(cardLoader.LoadDataTemplate);
            cardLoader.parentValues = new object[] { cardTemplate, cardList, cardStack, cardTab, favoriteTab, tabGrid, shimmer, favoriteFrame, mainGrid, rootGrid, this };
            cardList.ItemTemplate = cardTemplate;
            var accountLoader = new CachedTemplate_BonusTransaction1 { root = this };
            var accountTemplate = new DataTemplate(accountLoader.LoadDataTemplate);
            accountLoader.parentValues = new object[] { accountTemplate, accountList, accountStack, accountTab, favoriteTab, tabGrid, shimmer, favoriteFrame, mainGrid, rootGrid, this };
            accountList.ItemTemplate = accountTemplate;
            var shebaLoader = new CachedTemplate_BonusTransaction2 { root = this };
            var shebaTemplate = new DataTemplate(shebaLoader.LoadDataTemplate);
            shebaLoader.parentValues = new object[] { shebaTemplate, shebaList, shebaStack, shebaTab, favoriteTab, tabGrid, shimmer, favoriteFrame, mainGrid, rootGrid, this };
            shebaList.ItemTemplate = shebaTemplate;
        }
    }
}
