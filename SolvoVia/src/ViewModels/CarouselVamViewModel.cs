/*
 * Loads the customer's loans from the web service into the shared StaticModels.Vamsource list and
 * shows them in a carousel through VamModels. GetVams fetches only while the shared list is empty,
 * keeps records of VamType 1 and 5, and at first shows the type 1 records. ChangeVamTypeInModel
 * later re-filters the same shared list. Each filter renumbers ID and Count and sets ItemSpacing.
 * NotLoaded and the two events tell the page whether loading worked. The two commands keep a
 * one-step history of the selected item and position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SolvoVia.Helper;
using SolvoVia.SqlLiteDB;
using Xamarin.Forms;

namespace SolvoVia.ViewModels
{
    public class CarouselVamViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until GetVams assigns it, so ChangeVamTypeInModel does nothing before a load.
        /// </summary>
        public ObservableCollection<VamModel> VamModels { get; private set; }
        /// <summary>
        /// PreviousVam and CurrentVam are set only by ItemChanged, each time the carousel reports a
        /// new item.
        /// </summary>
        public VamModel PreviousVam { get; set; }
        public VamModel CurrentVam { get; set; }
        /// <summary>
        /// Assigned from outside; ChangeMojodi raises a change notification for it.
        /// </summary>
        public VamModel CurrentItem { get; set; }

        public int PreviousPosition { get; set; }
        public int CurrentPosition { get; set; }
        /// <summary>
        /// ChangeMojodi uses this as an index into VamModels, so it must be a valid index there.
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// 0 when the carousel has at most one card, 20 otherwise.
        /// </summary>
        public int ItemSpacing { get; set; }
        /// <summary>
        /// True from construction until a load finishes, and set back to true when loading throws.
        /// </summary>
        public bool NotLoaded { get; set; }

        /// <summary>
        /// Each read of the property builds a new Command wrapping ItemChanged.
        /// </summary>
        public ICommand ItemChangedCommand
        {
            get
            {
                return new Command<VamModel>(ItemChanged);
            }
        }
        public ICommand PositionChangedCommand
        {
            get
            {
                return new Command<int>(PositionChanged);
            }
        }


        /// <summary>
        /// Raised after VamModels has been filled and its notifications have been queued.
        /// </summary>
        public event GetVamCompleteDelegate OnGetVamComplete;
        public delegate void GetVamCompleteDelegate();

        /// <summary>
        /// Raised from the catch block in GetVams, so any exception raises it, not only a timeout.
        /// </summary>
        public event GetVamTimeoutDelegate OnGetVamTimeout;
        public delegate void GetVamTimeoutDelegate();

        public CarouselVamViewModel()
        {
            NotLoaded = true;
            OnPropertyChanged("NotLoaded");
        }
        /// <summary>
        /// Re-filters the shared list: 0 shows all records, 1 shows VamType 1, 2 shows VamType 5,
        /// and any other value changes nothing. The records are shared objects, so renumbering
        /// changes them for every view. For example, three type 1 records get ID 1, 2 and 3 with
        /// Count 3, and a later filter can overwrite these values.
        /// </summary>
        public void ChangeVamTypeInModel(int type)
        {
            int id = 1;
            int count = 0;

            // No load has happened yet, so there is nothing to filter.
            if (VamModels == null)
                return;
            switch (type)
            {
                case 0:
                    VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource);
                    id = 1;
                    count = VamModels.Count;
                    foreach (VamModel item in VamModels)
                    {
                        item.ID = id;
                        item.Count = count;
                        id++;
                    }
                    if (VamModels.Count <= 1)
                    {
                        ItemSpacing = 0;
                    }
                    else
                    {
                        ItemSpacing = 20;
                    }
                    OnPropertyChanged("VamModels");
                    OnPropertyChanged("ItemSpacing");
                    break;
                case 1:
                    VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource.Where(c => c.VamType == 1));
                    id = 1;
                    count = VamModels.Count;
                    foreach (VamModel item in VamModels)
                    {
                        item.ID = id;
                        item.Count = count;
                        id++;
                    }
                    if (VamModels.Count <= 1)
                    {
                        ItemSpacing = 0;
                    }
                    else
                    {
                        ItemSpacing = 20;
                    }
                    OnPropertyChanged("VamModels");
                    OnPropertyChanged("ItemSpacing");
                    break;
                case 2:
                    VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource.Where(c => c.VamType == 5));
                    id = 1;
                    count = VamModels.Count;
                    foreach (VamModel item in VamModels)
                    {
                        item.ID = id;
                        item.Count = count;
                        id++;
                    }
                    if (VamModels.Count <= 1)
                    {
                        ItemSpacing = 0;
                    }
                    else
                    {
                        ItemSpacing = 20;
                    }
                    OnPropertyChanged("VamModels");
                    OnPropertyChanged("ItemSpacing");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Per-instance guard so that a second GetVams call on the same instance does not start
        /// another fetch while one is running.
        /// </summary>
        bool fetching = false;
        public void GetVams()
        {
            try
            {
                // The web service is called only while the shared list is empty, so every instance
                // after the first reuses the loaded records.
                if (StaticModels.Vamsource.Count == 0 && fetching == false)
                {
                    // Card colours come from the local database and are read before the web call.
                    List<tbl_CardView_VamSetting> cardSettings = RallatoDatabase.Get_tbl_CardView_VamSetting();
                    fetching = true;
                    GalridexWBS w = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                    List<Vam> vams = w.CustomerLoanList(Settings.Username, Settings.Password, Settings.HashDeviceID, Settings.CustomerCode);
                    IList<VamModel> t = new List<VamModel>();
                    int id = 1;
                    // This counts every returned record, including those skipped below. The
                    // renumbering after AddRange overwrites ID and Count for the type 1 records.
                    int count = vams.Count;
                    foreach (var item in vams)
                    {
                        // Only loans of VamType 1 and 5 are kept.
                        if (item.Vamtype != 1 && item.Vamtype != 5)
                            continue;

                        VamModel vb = new VamModel();
                        vb.Berozresani = DateTime.Now;
                        vb.GhestCount = item.fldGhestNO;
                        vb.PaintGhestCount = item.fldPaidGhestNO;
                        // Remaining instalments are total minus paid, for example 24 - 10 = 14.
                        vb.RemaindGhestCount = item.fldGhestNO - item.fldPaidGhestNO;
                        vb.MablaghMoavagh = item.fldDelayedPrice;
                        vb.Mandeh = item.fldRemaint;
                        // The cast drops any fractional part of the delayed count.
                        vb.Moavagh = (int)item.fldDelayedGhest;
                        // A name longer than 22 characters is cut to its first 21. A name of
                        // exactly 22 characters is kept whole.
                        if (item.fldName.Length > 22)
                        {
                            vb.Name = item.fldName.Substring(0, 21);
                        }
                        else
                        {
                            vb.Name = item.fldName;
                        }
                        vb.TotalPrice = item.fldVamTotalPrice;
                        vb.VamID = item.fldVamID;
                        vb.Berozresani = DateTime.Now;
                        vb.VamType = item.Vamtype;
                        // First() throws when no CardColor row matches the type, and the catch
                        // block turns that into the timeout path.
                        vb.CardColor = cardSettings.Where(x => x.Title == "CardColor" && x.VamType == item.Vamtype).First().Value;
                        vb.ID = id;
                        vb.Count = count;
                        id++;
                        t.Add(vb);
                    }
                    // Appending to the static list makes the records visible to other instances
                    // and to later filters.
                    StaticModels.Vamsource.AddRange(t);

                    // The first view shows only VamType 1 loans.
                    VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource.Where(c => c.VamType == 1));
                    id = 1;
                    count = VamModels.Count;
                    foreach (VamModel item in VamModels)
                    {
                        item.ID = id;
                        item.Count = count;
                        id++;
                    }

                    if (VamModels.Count <= 1)
                    {
                        ItemSpacing = 0;
                    }
                    else
                    {
                        ItemSpacing = 20;
                    }
                    NotLoaded = false;
                    OnPropertyChanged("VamModels");
                    OnPropertyChanged("ItemSpacing");
                    OnPropertyChanged("NotLoaded");
                    if (OnGetVamComplete != null)
                        OnGetVamComplete();
                    fetching = false;
                }
                else
                {
                    // Reached when the shared list was already filled, or when this instance is
                    // still fetching.
                    ItemSpacing = 0;
                    OnPropertyChanged("ItemSpacing");
                }
                // VamModels is still null when this instance skipped the fetch. It then shows
                // every shared record unfiltered and does not renumber them. If the shared list is
                // still empty because a fetch is running, this yields an empty carousel.
                if (VamModels == null)
                {
                    VamModels = new ObservableCollection<VamModel>(StaticModels.Vamsource);
                    if (VamModels.Count <= 1)
                    {
                        ItemSpacing = 0;
                    }
                    else
                    {
                        ItemSpacing = 20;
                    }
                    NotLoaded = false;
                    OnPropertyChanged("VamModels");
                    OnPropertyChanged("ItemSpacing");
                    OnPropertyChanged("NotLoaded");
                    if (OnGetVamComplete != null)
                        OnGetVamComplete();
                    fetching = false;
                }
            }
            catch (Exception)
            {
                // Any failure from the database, the web call or the mapping lands here.
                NotLoaded = true;
                OnPropertyChanged("NotLoaded");
                if (OnGetVamTimeout != null)
                    OnGetVamTimeout();
                fetching = false;
            }
        }
        public void ChangeMojodi()
        {
            // Moves the date of the card at Position two days ahead. This throws if VamModels is
            // null or Position is out of range.
            VamModels[Position].Berozresani = DateTime.Now.AddDays(2);
            OnPropertyChanged("VamModels");
            OnPropertyChanged("CurrentItem");
        }

        void ItemChanged(VamModel item)
        {
            PreviousVam = CurrentVam;
            CurrentVam = item;
            OnPropertyChanged("PreviousVam");
            OnPropertyChanged("CurrentVam");
        }

        void PositionChanged(int position)
        {
            PreviousPosition = CurrentPosition;
            CurrentPosition = position;
            OnPropertyChanged("PreviousPosition");
            OnPropertyChanged("CurrentPosition");
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied first so that a listener removed between the null check and the
        /// call cannot make it null.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            // GetVams runs on a worker thread; the carousel bound to this model is told on the main thread.
            if (handler != null)
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => handler(this, new PropertyChangedEventArgs(propertyName)));
        }

    }
}
