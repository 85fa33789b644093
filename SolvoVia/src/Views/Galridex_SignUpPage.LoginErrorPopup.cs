/*
 * Runs the registration submit for the sign-up page and builds the content for its error popup.
 * Btn_Login_Clicked puts the submit button into a busy state, fills a MobileRegisterationRequest
 * from the entries, app info and device info, sends it through GalridexWBS and stores the reply in
 * MRR. Each outcome is handed to the main thread, which restores the button and then does one of
 * four things: pushes Galridex_SignUpTokenPage with MRR, shows the server message inline, opens
 * popupLayout, or shows an alert. CreatePopupContentTemplate returns a DataTemplate whose layout
 * holds a title, a fixed message and a close button that can be found by name.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    public partial class Galridex_SignUpPage : FormsControls.Base.AnimationPage
    {
        private async void Btn_Login_Clicked()
        {
            // The busy state is set before the request so the button cannot be pressed again while
            // it runs. Each branch below resets the same four settings: button enabled, indicator
            // hidden and not busy, label visible. Any new branch must do the same, or the button
            // stays disabled.
            Lbl_RegisterMessage.IsVisible = false;
            Btn_Register.IsEnabled = false;
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_SubmitLabel.IsVisible = false;
            try
            {
                GalridexWBS wbs = new GalridexWBS(Config.WbsUsername, Config.WbsPassword, Config.WbsUrl);
                // Int64.Parse throws on an empty or non-numeric national code. That exception,
                // like any failure from the service call, goes to the catch block, so the user
                // sees the generic alert instead of a server message. AppID and HashDeviceID hash
                // the plain concatenation of their parts, with no separator between them.
                MobileRegisterationRequest request = new MobileRegisterationRequest
                {
                    AppBuildNumber = Xamarin.Essentials.AppInfo.BuildString,
                    AppPackageName = Xamarin.Essentials.AppInfo.PackageName,
                    AppVersion = Xamarin.Essentials.AppInfo.VersionString,
                    CustomerMobile = MobileNumberEntry.Text.ConvertDigitChar(),
                    CustomerNatiobalCode = Int64.Parse(NationalCodeEntry.Text, System.Globalization.CultureInfo.InvariantCulture),
                    DeviceID = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                    DeviceModel = Plugin.DeviceInfo.CrossDeviceInfo.Current.Model,
                    DeviceName = Plugin.DeviceInfo.CrossDeviceInfo.Current.DeviceName,
                    Idiom = Plugin.DeviceInfo.CrossDeviceInfo.Current.Idiom.ToString(),
                    Manufacturer = Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer,
                    Platform = Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString(),
                    AppID = UserUtility.GenerateHash(Xamarin.Essentials.AppInfo.BuildString + Xamarin.Essentials.AppInfo.PackageName + Xamarin.Essentials.AppInfo.VersionString),
                    HashDeviceID = UserUtility.GenerateHash(Plugin.DeviceInfo.CrossDeviceInfo.Current.Id + Plugin.DeviceInfo.CrossDeviceInfo.Current.Model + Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString() + Plugin.DeviceInfo.CrossDeviceInfo.Current.Idiom.ToString() + Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer + Plugin.DeviceInfo.CrossDeviceInfo.Current.DeviceName),
                    Version = Plugin.DeviceInfo.CrossDeviceInfo.Current.Version,
                    RequestDate = DateTime.Now,
                    SMSToken = "",
                };
                // MRR is kept on the page so the main-thread callbacks below read the same reply.
                // On success the whole reply is passed to Galridex_SignUpTokenPage.
                MRR = wbs.Galridex_MobileRegisterRequest(request);
                if (MRR.IsSuccess)
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Register.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        Galridex_SignUpTokenPage signin = new Galridex_SignUpTokenPage(MRR);
                        await Application.Current.MainPage.Navigation.PushAsync(signin);
                    });
                }
                else
                {
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Btn_SubmitIndicator.IsVisible = false;
                        Btn_SubmitIndicator.IsBusy = false;
                        Btn_Register.IsEnabled = true;
                        Btn_SubmitLabel.IsVisible = true;
                        if (!String.IsNullOrEmpty(MRR.ErrorMessage))
                        {
                            // A message longer than 50 characters goes into the inline label and
                            // the popup is closed. A message of 50 characters or fewer (for
                            // example 30), or an empty one, opens popupLayout instead, and that
                            // message text is not shown by this code.
                            if (MRR.ErrorMessage.Length > 50)
                            {
                                Lbl_RegisterMessage.IsVisible = true;
                                Lbl_RegisterMessage.Text = MRR.ErrorMessage;
                                popupLayout.IsOpen = false;
                            }
                            else
                            {
                                popupLayout.IsOpen = true;
                            }
                        }
                        else
                        {
                            popupLayout.IsOpen = true;
                        }

                    });
                }
            }
            catch (Exception)
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    // The alert is awaited before the button is reset, so the register button
                    // stays disabled and the indicator keeps spinning until the alert is
                    // dismissed.
                    await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                    Btn_SubmitIndicator.IsVisible = false;
                    Btn_SubmitIndicator.IsBusy = false;
                    Btn_Register.IsEnabled = true;
                    Btn_SubmitLabel.IsVisible = true;
                });
            }
        }

        private DataTemplate CreatePopupContentTemplate()
        {
            // The factory runs each time content is created from the template, so every popup
            // instance gets fresh controls and its own name scope.
            return new DataTemplate(() =>
            {
                StackLayout layout = new StackLayout
                {
                    Padding = new Thickness(30)
                };

                Label titleLabel = new Label
                {
                    FontSize = 18,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "خطا",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                layout.Children.Add(titleLabel);

                Label messageLabel = new Label
                {
                    StyleId = "LA_MessageErrorLogin",
                    FontSize = 14,
                    TextColor = Color.Black,
                    FontFamily = "IranSans-Bold",
                    Text = "نام کاربری و یا کلمه عبور اشتباه است",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                layout.Children.Add(messageLabel);

                Syncfusion.XForms.Buttons.SfButton closeButton = new Syncfusion.XForms.Buttons.SfButton
                {
                    StyleId = "Btn_ClosePopup",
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
                // The close button is wired to Btn_ClosePopup_Clicked on this page, so that
                // handler runs against the page even though the control lives inside the template.
                closeButton.Clicked += Btn_ClosePopup_Clicked;
                layout.Children.Add(closeButton);

                // A template built in code registers no names by itself. Attaching a new NameScope
                // to the root layout and registering the two names lets FindByName on that layout
                // return the message label and the close button, under the same strings set as
                // their StyleId.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(layout, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("LA_MessageErrorLogin", messageLabel);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Btn_ClosePopup", closeButton);

                return layout;
            });
        }
    }
}
