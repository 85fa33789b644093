/*
 * Shows the app version, then replaces itself with the sign-up page or the login page, depending
 * on Settings.MobileIsRegistered. The constructor only prepares two threads, and
 * MainPage_Appearing starts one of them. Each hands the navigation change to the main thread,
 * where the new page is inserted under this page and this page is popped, taking the stack from
 * [MainPage] to [new page].
 */
using SolvoVia.Helper;
using SolvoVia.Views;
using System;
using System.Threading;
using Xamarin.Forms;

namespace SolvoVia
{
    public partial class MainPage : ContentPage
    {
        Thread th1 = null;
        Thread th2 = null;

        GalridexWBS galridexWBS = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
        public MainPage()
        {
            InitializeComponent();

            Lbl_Version.Text = "Version: " + Xamarin.Essentials.AppInfo.VersionString;
            Appearing += MainPage_Appearing;

            // Builds a fresh sign-up page on each pass until the navigation stack holds exactly
            // one page, then keeps the last page built. While the stack is deeper, it keeps
            // looping.
            th1 = new Thread(() =>
            {
                Galridex_SignUpPage ap;
                do
                {
                    ap = new Galridex_SignUpPage();
                } while (Navigation.NavigationStack.Count != 1);

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Navigation.InsertPageBefore(ap, this);
                    await Navigation.PopAsync(true);
                });
            });
            th2 = new Thread(() =>
            { 
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    var ap = new Galridex_LoginPage();
                    Navigation.InsertPageBefore(ap, this);
                    await Navigation.PopAsync(true);
                });
            });
        }

        private async void MainPage_Appearing(object sender, EventArgs e)
        {
            // A Thread object can be started once only. A later Appearing that picks the same
            // thread makes Start throw ThreadStateException, which the empty catch swallows, so
            // each prepared thread runs at most once.
            Thread th = new Thread(async () =>
            {
                try
                {
                    if (!SolvoVia.Helper.Settings.MobileIsRegistered)
                    {
                        th1.Start();
                    }
                    else
                    {
                        th2.Start();
                    }
                }
                catch (Exception)
                {
                }

            });
            th.Start();
        }
    }
}
