/*
 * Code-behind for a XAML resource dictionary, compiled at build time and kept whole by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

using Xamarin.Forms;
using Syncfusion.XForms.Buttons;

namespace SolvoVia.Styles
{
	[Preserve (AllMembers = true)]
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SegmentedControlStyles : ResourceDictionary
	{
		public SegmentedControlStyles ()
		{
			// Loads the entries from the XAML; without this call the dictionary stays empty.
			InitializeComponent ();
		}
	}
}
