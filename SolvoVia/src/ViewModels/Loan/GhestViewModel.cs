using System;
using System.Collections.ObjectModel;
using SolvoVia.Helper;
using Xamarin.Essentials;

namespace SolvoVia.ViewModels.Loan
{
    /// <summary>
    /// The installments of one loan for Galridex_LoanList's three tabs (all, paid, unpaid), read with
    /// LoanInstallments. LoadComplete or LoadFailed tells the page when the lists are filled.
    /// </summary>
    public class GhestViewModel
    {
        public ObservableCollection<GhestModel> AllGhestModels { get; } = new ObservableCollection<GhestModel>();
        public ObservableCollection<GhestModel> PayedGhestModels { get; } = new ObservableCollection<GhestModel>();
        public ObservableCollection<GhestModel> NotPayedGhestModels { get; } = new ObservableCollection<GhestModel>();

        public event Action LoadComplete;
        public event Action LoadFailed;

        public void GetGhestOfVam(long VamID)
        {
            try
            {
                GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                var Ghests = galridexWBS.LoanInstallments(Settings.Username, Settings.Password, Settings.HashDeviceID, VamID);
                // The lists are bound to the tabs, so they change on the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    AllGhestModels.Clear();
                    PayedGhestModels.Clear();
                    NotPayedGhestModels.Clear();
                    foreach (var item in Ghests)
                    {
                        var Ghest = new GhestModel(item);
                        AllGhestModels.Add(Ghest);
                        if (item.IsPaid)
                            PayedGhestModels.Add(Ghest);
                        else
                            NotPayedGhestModels.Add(Ghest);
                    }
                    LoadComplete?.Invoke();
                });
            }
            catch
            {
                LoadFailed?.Invoke();
            }
        }
    }

    /// <summary>
    /// One installment row as the list's template binds it.
    /// </summary>
    public class GhestModel
    {
        public GhestModel(VamGhest Ghest)
        {
            ID = Ghest.ID;
            SaresidDateText = Ghest.SaresidDate;
            StatusText = Ghest.Status;
            PriceText = Ghest.Price.ToString("n0") + " ریال";
            SanadPriceText = Ghest.SanadPrice.ToString("n0") + " ریال";
        }

        public int ID { get; }
        public string SaresidDateText { get; }
        public string StatusText { get; }
        public string PriceText { get; }
        public string SanadPriceText { get; }
    }
}
