/*
 * A resource dictionary defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Styles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxStyles : ResourceDictionary
	{
		public CheckBoxStyles ()
		{
			// Loads the resources declared in the paired XAML markup into this dictionary.
			InitializeComponent ();
		}
	}
}
