using SolvoVia.Classes;
using SolvoVia.Classes.Actions.General;
using SolvoVia.Classes.Actions.Hesab.Gardesh;
using SolvoVia.Helpers;
using SolvoVia.Models.Application;
using SolvoVia.Models.Barcode;
using SolvoVia.Models.Enums;
using SolvoVia.Models.Hesab.Gardesh;
using SolvoVia.Models.SetRequest;
using FormsControls.Base;
using Newtonsoft.Json;
using Plugin.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_GardeshMain : AnimationPage
    {
        /// <summary>
        /// Page for an account's transaction history. Every control comes from the XAML; this class
        /// keeps no state of its own.
        /// </summary>
        public Galridex_GardeshMain()
        {
            // Builds the XAML tree, including the public listItemViewGrid, so it must run before
            // any other use of that field.
            InitializeComponent();

        }
    }
}
