
using System;
using System.ComponentModel;


using RestSharp;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using FormsControls.Base;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;

namespace SolvoVia.Views
{
    public partial class Galridex_LoginPage : AnimationPage
    {
        public Galridex_LoginPage()
        {
            // This must run first, because it creates the XAML-declared elements such as
            // PopupLayout that the handlers use.
            InitializeComponent();
        }
        private void Btn_Update_Clicked(object sender, EventArgs e)
        {
        }

        private void Btn_Login_Clicked(object sender, EventArgs e)
        {
        }

        private void Btn_FingerPrint_Clicked(object sender, EventArgs e)
        {
        }

        private async void Btn_Pishkhan_Clicked(object sender, EventArgs e)
        {
            // The service desk (پیشخوان) is the virtual counter, opened in the browser as the
            // dashboard opens it.
            Btn_Pishkhan.IsEnabled = false;
            await Browser.OpenAsync(Config.VirtualCounterUrl, BrowserLaunchMode.External);
            Btn_Pishkhan.IsEnabled = true;
        }

        private void Btn_UpdateCheckversion_Clicked(object sender, EventArgs e)
        {
        }

        private void Btn_CancleUpdate_Clicked(object sender, EventArgs e)
        {
            PopupCheckVersion.IsOpen = false;
        }

        private void Btn_NetworkErrorClose_Clicked(object sender, EventArgs e)
        {
            PopupNetworkError.IsOpen = false;
        }

        private void UsernameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void popupAlert_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
        }

        private void popupErrorLayout_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
        }

        private void Btn_َAlertClose_Clicked(object sender, EventArgs e)
        {
            // بستن پاپ آپ 
            PopupLayout.IsOpen = false;
        }

        /// <summary>
        /// پیام خطای ورود
        /// </summary>
        private object LoadErrorLoginTemplate()
        {
            // Every call builds new controls and attaches a new handler, so a popup never shares
            // views with another one.
            var layout = new StackLayout
            {
                Padding = new Thickness(30)
            };

            var labelTitle = new Label
            {
                FontSize = 18,
                TextColor = Color.Red,
                FontFamily = "IranSans-Bold",
                Text = "خطا",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var labelMessageErrorLogin = new Label
            {
                StyleId = "LA_MessageErrorLogin",
                FontSize = 14,
                TextColor = Color.Black,
                FontFamily = "IranSans-Bold",
                Text = "نام کاربری و یا کلمه عبور اشتباه است",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var buttonUpdate = new SfButton
            {
                StyleId = "Btn_Update",
                Margin = new Thickness(0, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                CornerRadius = new Thickness(10, 10, 10, 10),
                WidthRequest = 120,
                Text = "بستن",
                FontSize = 14,
                FontFamily = "IranSans",
                BackgroundColor = Color.Red
            };
            // Although its text reads as a close label, this button runs the update handler and
            // does not close the popup.
            buttonUpdate.Clicked += Btn_Update_Clicked;

            // A fresh name scope on the layout lets FindByName on it resolve these two controls.
            // The registered strings repeat each control's StyleId, so a rename has to change
            // both.
            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("LA_MessageErrorLogin", labelMessageErrorLogin);
            ((INameScope)nameScope).RegisterName("Btn_Update", buttonUpdate);

            // The order added is the order shown from top to bottom: title, message, then button.
            layout.Children.Add(labelTitle);
            layout.Children.Add(labelMessageErrorLogin);
            layout.Children.Add(buttonUpdate);
            return layout;
        }

        /// <summary>
        /// پیام هشدار
        /// </summary>
        private object LoadAlertTemplate()
        {
            // Every call builds new controls and attaches a new handler, so a popup never shares
            // views with another one.
            var layout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10
            };

            var imageLogo = new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Source = "Logo.png"
            };

            var labelMessage = new Label
            {
                StyleId = "LA_Message",
                FontSize = 16,
                TextColor = Color.Black,
                Margin = new Thickness(0, 5, 0, 0),
                FontFamily = "IranSans-Bold",
                Text = "1",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var buttonAlertClose = new SfButton
            {
                StyleId = "Btn_َAlertClose",
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = new Thickness(10, 10, 10, 10),
                WidthRequest = 100,
                HeightRequest = 40,
                Text = "بستن",
                FontFamily = "IranSans",
                BackgroundColor = Color.Red
            };
            // This button only closes the popup by clearing PopupLayout.IsOpen.
            buttonAlertClose.Clicked += Btn_َAlertClose_Clicked;

            var nameScope = new NameScope();
            NameScope.SetNameScope(layout, nameScope);
            ((INameScope)nameScope).RegisterName("LA_Message", labelMessage);
            ((INameScope)nameScope).RegisterName("Btn_َAlertClose", buttonAlertClose);

            // The order added is the order shown from top to bottom: logo, message, then close
            // button.
            layout.Children.Add(imageLogo);
            layout.Children.Add(labelMessage);
            layout.Children.Add(buttonAlertClose);
            return layout;
        }
    }
    #region Welcome Message
    /// <summary>
    /// پیام خوش آمد گویی
    /// </summary>
    public class WelcomeMessageModelClass : INotifyPropertyChanged
    {
        private string _WelcomeMessage;
        public string WelcomeMessage
        {
            get => _WelcomeMessage;
            set
            {
                // Setting an equal value, including null over null, raises no event, so bindings
                // refresh only on a real change.
                if (value != _WelcomeMessage)
                {
                    _WelcomeMessage = value;
                    OnPropertyChanged(nameof(WelcomeMessage));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is read once, and with no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    #endregion
}
