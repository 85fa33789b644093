// Left out of the build: the first-written constructor of Galridex_InstallmentPaymentForOthersMain, which
// calls MasterDetailPage_Main.CheckVersion, and its _AllClientFacilities field (found nowhere); the built
// constructor (Galridex_InstallmentPaymentForOthersMain.Constructor.cs) runs InitPage (source account, session timer).
using SolvoVia.ViewModels.Loan;
using NodaTime;
using Plugin.DeviceInfo;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Loan
{
    public partial class Galridex_InstallmentPaymentForOthersMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Static, so the value is shared by all instances of this page.
        /// </summary>
        public static _AllClientFacilities AllFacility;
        public Galridex_InstallmentPaymentForOthersMain()
        {
            InitializeComponent();
            // Runs on every construction of this page.
            MasterDetailPage_Main.CheckVersion();
        }
    }
}
