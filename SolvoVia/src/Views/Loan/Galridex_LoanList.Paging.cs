/*
 * Loads another page of loans when the list nears its end. The page's IsBusy, HasMoreItems and
 * IsCompleted flags stop overlapping or finished loads. It builds a request from the device's IP
 * and MAC addresses and the sort combo's value, awaits the loan service, and appends the results
 * to the bound item source. An empty result sets IsCompleted.
 */
using SolvoVia.Galridex_Services;
using SolvoVia.MVVM.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using SolvoVia.Galridex_Services.Model;
using SolvoVia.Galridex_Services.Query;
using SolvoVia.Views.Loan;
using SolvoVia.Views.Main;
using Xamarin.Essentials;
using SolvoVia.Views.Wallet;
using SolvoVia.Views.Popup;
using SolvoVia.Loan;
using SolvoVia.Model;
using SolvoVia.Request;
using SolvoVia.Request.Loan;

namespace SolvoVia.Views.Loan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_LoanList : AnimationPage
    {
        private async Task ItemsView_RemainingItemsThresholdReachedAsync()
        {
            // Each check returns early, so threshold events during a load or after the last page
            // start no second request.
            if (IsBusy)
                return;
            if (!HasMoreItems)
                return;
            if (IsCompleted)
                return;

            LoanTopUpListModel<Galridex_LoanListModel> LoanListModel = new LoanTopUpListModel<Galridex_LoanListModel>();
            LoanTopUpListModel<Galridex_LoanListModel> LoanDataListModel;
            try
            {
                // SelectedValue is cast to int, so the combo must hold an integer value here.
                LoanListModel = LoanListIntegration.SetLoanListRequest(85, AddressController.GetIpAddress(), AddressController.GetMacAddress(), "/GetList", "1212721781",IsAssured: (int)this.Galridex_LoanList_ComboSort.SelectedValue);


                IsBusy = true;
                LoanDataListModel = await LoanIntegration.LoanListAsync(LoanListModel);


                if (!LoanDataListModel.Galridex_DataLoanList.Any())
                {
                    IsCompleted = true;
                }


                foreach (var item in LoanDataListModel.Galridex_DataLoanList)

                {
                    Galridex_LoanList_ItemSource.Add(item);
                }



                IsBusy = false;
            }
            catch (Exception e)
            {
                // Clearing IsBusy on failure lets a later threshold event retry the load.
                IsBusy = false;
                await DisplayAlert("فاکتور", $"فاکتوری برای نمایش پیدا نشد.", "ok");
            }
        }
    }
}
