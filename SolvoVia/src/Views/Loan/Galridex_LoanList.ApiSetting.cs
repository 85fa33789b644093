// Left out of the build: the first-written installment load of Galridex_LoanList through ApiSetting.GetVamGhest
// and Mapper (found nowhere) and its empty Home, Close-only Back and popup-only Vam handlers; the page loads
// through GhestViewModel.GetGhestOfVam (LoanInstallments) and keeps the handlers of its .xaml.cs piece.
using SolvoVia.Converters;
using FormsControls.Base;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Shimmer;
using Syncfusion.XForms.TabView;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_LoanList : AnimationPage
    {
        /// <summary>
        /// Fills the loan's three installment lists once. It returns at once when no loan is set,
        /// and skips the fetch when AllGhestModels already has items, so later appearances reuse
        /// the cached lists.
        /// </summary>
        private void GetData()
        {
            try
            {
                ShimmerMain.IsBusy = true;
                if (CurentVam == null)
                    return;
                if (CurentVam.AllGhestModels == null)
                    CurentVam.AllGhestModels = new List<GhestModel>();
                if (CurentVam.AllGhestModels.Count == 0)
                {
                    #region Ghest To Shimmer
                    // The fetch runs only while ApiSetting reports that the user is authenticated.
                    // Otherwise the lists stay empty, and the next call tries again.
                    if (ApiSetting.IsAuthenticate)
                    {
                        List<GhestApiModel> _AllGhests = ApiSetting.GetVamGhest(CurentVam.VamID);
                        int _Number = 0;
                        // A null or empty result leaves the existing lists as they were.
                        if (_AllGhests != null && _AllGhests.Count > 0)
                        {
                            // All three lists are cleared before refilling, so the paid and unpaid
                            // lists together always hold the same items as AllGhestModels.
                            CurentVam.NotPayedGhestModels.Clear();
                            CurentVam.PayedGhestModels.Clear();
                            CurentVam.AllGhestModels.Clear();
                            foreach (var item in _AllGhests)
                            {
                                GhestModel _newModel = new Mapper().Map<GhestModel, GhestApiModel>(item);
                                // Installments are numbered from 1 in the order the server returns
                                // them, so the third item gets Number 3.
                                _newModel.Number = ++_Number;
                                _newModel.RecourceId = ResourceIdGhest(_newModel.ResourceName);
                                // Each installment goes into exactly one of the paid or unpaid
                                // lists, chosen by IsPayed, and also into AllGhestModels.
                                if (!item.IsPayed)
                                    CurentVam.NotPayedGhestModels.Add(_newModel);
                                else CurentVam.PayedGhestModels.Add(_newModel);
                                CurentVam.AllGhestModels.Add(_newModel);
                            }
                        }
                    }
                    #endregion
                }
                ShimmerMain.IsBusy = false;
            }
            catch { ShimmerMain.IsBusy = false; }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loads data only when the shimmer is not marked busy.
            if (ShimmerMain.IsBusy == false)
                GetData();
        }
        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
        }
        private void Btn_Back_Clicked(object sender, EventArgs e)
        {
            Close?.Invoke();
        }
        private void Btn_Vam_Clicked(object sender, EventArgs e)
        {
            popupnotification.IsOpen = false;
        }
    }
}
