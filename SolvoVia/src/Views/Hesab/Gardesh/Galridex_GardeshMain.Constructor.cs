/*
 * Builds the page's XAML-declared layout as the page is created.
 */
using FormsControls.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Hesab.Gardesh
{
    public partial class Galridex_GardeshMain : AnimationPage
    {
        public Galridex_GardeshMain()
        {
            // Named XAML controls are null until this call finishes.
            InitializeComponent();

        }
    }
}
