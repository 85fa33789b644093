/*
 * Sets up the Galridex_Archive page, whose controls and layout come from its compiled XAML markup;
 * the constructor only runs the XAML-generated setup.
 */
using RestSharp;
using SolvoVia.Model;
using DNTPersianUtils.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.Buttons;
using SolvoVia;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using System.Xml;
using XmlAttribute = System.Xml.XmlAttribute;
using static SolvoVia.ViewModels.MPayMainMenuVM;
using System.Security.Cryptography;
using FormsControls.Base;

namespace SolvoVia.Views.archive
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_Archive : AnimationPage
	{

		public Galridex_Archive()
		{
			// Builds the XAML-defined elements; code reading named elements must come after this
			// call, or those fields are still null.
			InitializeComponent();

		}
    }
}
