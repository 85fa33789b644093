using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
    /// <summary>
    /// The views that InitializeComponent (Galridex_Archive.Layout.cs) builds, and the template
    /// loaders it and the filter card (FilterCardTemplate) create.
    /// </summary>
    public partial class Galridex_Archive
    {
        private SfPopupLayout popSearch;
        private SfButton Btn_Search;
        private SfButton Btn_Home;
        private SfButton Btn_Back;
        private StackLayout ST_ComboBox;
        private SfComboBox CMB_Type;
        private Frame FavoriteLists;
        private SfShimmer ShimmerMain;
        private ListView ListArchiveCard;

        /// <summary>The search popup's content: the date and amount filter card that FilterCardTemplate builds.</summary>
        private sealed class SearchPopupTemplate
        {
            internal Galridex_Archive root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => new FilterCardTemplate { root = root, parentValues = parentValues }.LoadDataTemplate();
        }

        private sealed partial class FilterCardTemplate
        {
            internal Galridex_Archive root;
            internal object[] parentValues;
        }

        /// <summary>The look of the "from" date picker (Galridex_Archive.SelectorTemplates.cs).</summary>
        private sealed class FromDateSelectorTemplate
        {
            internal Galridex_Archive root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => BuildSelectorFrame();
        }

        /// <summary>The look of the "to" date picker.</summary>
        private sealed class ToDateSelectorTemplate
        {
            internal Galridex_Archive root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => BuildSelectorFrame();
        }

        /// <summary>One row of the archive list (Galridex_Archive.ItemTemplate.cs).</summary>
        private sealed class ArchiveCardTemplate
        {
            internal Galridex_Archive root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => LoadArchiveItemCell();
        }
    }
}
