// Left out of the build (SolvoVia.csproj, Repeats): moved unchanged from Galridex_Archive_IPGLoanReciption.xaml.cs. A bare
// constructor that merges a colour theme through EnumThemeName, AppBaseViolet and AppBaseGreen (found nowhere) and runs
// AnimateIn; the archive opens the page with Galridex_Archive_IPGLoanReciption(ArchiveListItem)
// (Galridex_Archive_IPGLoanReciption.xaml.cs).
using SolvoVia.ServiceCall;
using SolvoVia.ServiceCall.OpenAccount;
using FormsControls.Base;

using AppResources = SolvoVia.Resources.Galridex_Mobilebanking_Resources;
using DataAccess = SolvoVia.SqliteDataAccess.Galridex_DataAccess;
using DataModels = SolvoVia.Model.Galridex_Models;
using Xamarin.Forms;
using SolvoVia.Resources;
using Xamarin.Forms.Xaml;

using Xamarin.Forms;

namespace SolvoVia.Views.archive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_Archive_IPGLoanReciption : AnimationPage
    {
        /// <summary>
        /// Copies the service address and credentials from Settings into fields, builds the views,
        /// merges the saved colour theme into the page resources, and runs the entry animation
        /// once.
        /// </summary>
        public Galridex_Archive_IPGLoanReciption()
        {


            WebServiceUrl = Settings.WebServiceUrl;
            username = Settings.UserName;
            password = Settings.Password;

            InitializeComponent();


            #region Set App Theme

            // Only a saved value equal to the Violet name picks the violet colours; any other
            // value, null included, falls to the green set.
            string _savedTheme = Settings.Theme;
            if (_savedTheme == EnumThemeName.Violet.ToString())
            {
                var theme = AppBaseViolet.InfoColorResource;
                foreach (var item in theme)
                {
                    // Existing keys are overwritten through the indexer because
                    // ResourceDictionary.Add throws on a key already present; new keys are added.
                    // So theme colours replace same-named resources declared in the page.
                    if (Resources.ContainsKey(item.Key))
                    {
                        Resources[item.Key] = item.Value;
                    }
                    else
                    {
                        Resources.Add(item.Key, item.Value);
                    }
                }
            }
            else
            {
                var theme = AppBaseGreen.InfoColorResource;
                foreach (var item in theme)
                {
                    if (Resources.ContainsKey(item.Key))
                    {
                        Resources[item.Key] = item.Value;
                    }
                    else
                    {
                        Resources.Add(item.Key, item.Value);
                    }
                }

            }

            #endregion

            // AnimateIn runs only when the page has not been animated yet.
            if (!this.IsAnimated)
            {
                AnimateIn();
            }
        }

    }
}
