/*
 * Code-behind for a sign-up page: the constructor sets up the registration message and numeric
 * keyboards, then checks SMS permission and requests it if it is missing. Unfocus handlers
 * validate fields on the Galridex_SignUpPageViewModel bound as BindingContext. The register button
 * puts the UI into a busy state and runs Btn_Login_Clicked on a separate thread. When the error
 * popup opens, its label text is chosen from the fields of MRR, and the update button re-requests
 * SMS permission before closing the popup.
 */
#pragma warning disable
#pragma warning restore
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using FormsControls.Base;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Galridex_SignUpPage : AnimationPage
    {
        public Galridex_SignUpPage()
        {
            InitializeComponent();
            // The Config flag decides whether the registration message is shown at all; its text
            // is set even when it is hidden.
            this.Lbl_RegisterMessage.IsVisible = Config.EnableRegisterationMessage;
            this.Lbl_RegisterMessage.Text = Config.RegisterationMessage;
            // A numeric keyboard is used for both entries because the national code and the mobile
            // number are digit-only inputs.
            this.NationalCodeEntry.Keyboard = Keyboard.Numeric;
            this.MobileNumberEntry.Keyboard = Keyboard.Numeric;

            // The popup's own close button is one of three ways to dismiss it, alongside
            // Btn_PopUpClose and Btn_ClosePopup.
            popupLayout.PopupView.ShowCloseButton = true;
            try
            {
                // .Result blocks the constructor until the permission status is known, so the
                // check finishes before the page is returned.
                var status13 =  CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>().Result;
                if (status13 != PermissionStatus.Granted)
                {
                    var sh = CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location).Result;
                    if (sh)
                    {
                        DisplayAlert("دسترسی پیامک", "برای دریافت خودکار نیاز به دسترسی به پیامک وجود دارد", "بستن");
                    }
                     // The request is not awaited, so the constructor continues without waiting
                     // for the user's answer.
                     CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                }
            }
            catch (Exception)
            {
                // Any exception from the permission calls becomes a generic system-error alert
                // instead of failing page construction.
                DisplayAlert("خطا", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        /// <summary>
        /// BindingContext must be a Galridex_SignUpPageViewModel; any other context makes the cast
        /// null and the catch shows the generic error.
        /// </summary>
        private void NationalCodeEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                (this.BindingContext as ViewModels.Galridex_SignUpPageViewModel).NationalCode.Validate();
            }
            catch (Exception)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        /// <summary>
        /// This handler follows the same BindingContext contract as the national code handler, but
        /// validates MobileNumber.
        /// </summary>
        private void MobileNumberEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                (this.BindingContext as ViewModels.Galridex_SignUpPageViewModel).MobileNumber.Validate();
            }
            catch (Exception)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }

        private async void Btn_Update_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The SMS permission is re-checked on each click because the user may have denied
                // it when the constructor asked.
                Plugin.Permissions.Abstractions.PermissionStatus status13 = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sms);
                if (status13 != PermissionStatus.Granted)
                {
                    Dictionary<Permission, PermissionStatus> results =  await CrossPermissions.Current.RequestPermissionsAsync(Permission.Sms);
                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Permission.Sms))
                    {
                        var status = results[Permission.Sms];
                    }
                }
                // The popup is closed whether or not the permission was granted; only an exception
                // keeps it open.
                popupLayout.IsOpen = false;
            }
            catch (Exception)
            {
                DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
            }
        }
        private async void Btn_Register_Clicked(object sender, EventArgs e)
        {
            // The spinner replaces the button label and the button is disabled, which prevents a
            // second submission while the request runs.
            Btn_SubmitIndicator.IsVisible = true;
            Btn_SubmitIndicator.IsBusy = true;
            Btn_Register.IsEnabled = false;
            Btn_SubmitLabel.IsVisible = false;
            Lbl_RegisterMessage.IsVisible = false;
            // Btn_Login_Clicked runs on a new thread, so the click handler returns at once and
            // does not wait for it to finish.
            Thread thread5 = new Thread(async () =>
            {
                Btn_Login_Clicked();
            });
            thread5.Start();
        }

        private void Btn_PopUpClose_Clicked(object sender, EventArgs e)
        {
            popupLayout.IsOpen = false;
        }

        private void Btn_ClosePopup_Clicked(object sender, EventArgs e)
        {
            popupLayout.IsOpen = false;
        }
        /// <summary>
        /// MRR holds the registration result that popupErrorLayout_Opening reads; it starts as a
        /// default instance.
        /// </summary>
        MobileRegisterationResponse MRR = new MobileRegisterationResponse();
        private void popupErrorLayout_Opening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // The popup exposes no public access to its content, so reflection first reads the
            // runtime property NativeObject.
            var nativeProperty = popupLayout.GetType().GetRuntimeProperties().FirstOrDefault(x => x.Name.Equals("NativeObject"));
            var instance = nativeProperty.GetValue(popupLayout);
            // On the native object, the runtime field formsPopupViewContentTemplate holds the
            // popup content, which the next line casts to StackLayout.
            var formsContent = instance.GetType().GetRuntimeFields().FirstOrDefault(x => x.Name.Equals("formsPopupViewContentTemplate"));
            var label = ((StackLayout)formsContent.GetValue(instance)).FindByName<Label>("LA_MessageErrorLogin");
            // Conditions are tested in order, so a non-empty ErrorMessage wins over every flag.
            // For example, IsSuccess false, ErrorMessage empty, UserEnables true and MobileActive
            // false selects the inactive-mobile-bank message.
            if (!MRR.IsSuccess && !string.IsNullOrEmpty(MRR.ErrorMessage))
            {
                label.Text = MRR.ErrorMessage;
            }
            else if (!MRR.IsSuccess && !MRR.UserEnables)
            {
                label.Text = "نام کاربری شما غیر فعال است لطفا به شعبه مراجعه نمایید";
            }
            else if (!MRR.IsSuccess && !MRR.MobileActive)
            {
                label.Text = "موبایل بانک شما غیر فعال است لطفا به شعبه مراجعه نمایید ";
            }
            else if (!MRR.IsSuccess && !MRR.HaveNationalCode)
            {
                label.Text = "اطلاعات هویتی شما دارای اشکال است لطفا به شعبه مراجعه نمایید ";
            }
            else if (!MRR.IsSuccess)
            {
                // This is the fallback when no flag explains the failure; when IsSuccess is true,
                // no branch runs and the label keeps its previous text.
                label.Text = "شماره موبایل و یا کد ملی شما اشتباه است";
            }
        }
    }
}
