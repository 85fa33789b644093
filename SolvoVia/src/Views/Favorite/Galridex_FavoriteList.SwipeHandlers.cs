/*
 * Code-behind for a page with a list whose items can be swiped; the constructor builds the
 * XAML-defined layout before calling InitializeBKP, and the close handler dismisses the page from
 * the modal stack.
 */
using System;
using SolvoVia.Views.GPT;
using FormsControls.Base;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Favorite {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_FavoriteList : AnimationPage {

		#region CONSTRUCTION

		public Galridex_FavoriteList() {
			// Builds the XAML-defined controls first, so they already exist when InitializeBKP
			// runs.
			InitializeComponent();
			InitializeBKP();
		}

		#endregion


		#region UI_METHODS

		/* Event handlers and UI methods */

		private async void OnClose(object sender, EventArgs e) {
			// Pops the topmost modal page, so this page must have been shown with PushModalAsync.
			await Navigation.PopModalAsync();
		}

		private void OnDelete(object sender, SwipeEventArgs e) {
			object item = e.DataItem;
		}

		private void OnMapClicked(object sender, EventArgs e) {
		}

		private void OnCallClicked(object sender, EventArgs e) {
		}

		private void OnInformClicked(object sender, EventArgs e) {
		}

		#endregion


		#region PRIVATE_METHODS


		#endregion
	}
}
