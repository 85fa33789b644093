// Left out of the build: the first-written submit of Galridex_TransferShebaMain, whose checks end in a Bill model
// and Galridex_PriorityPage / Galridex_TransferShebaConfirm (found nowhere). The built submit keeps the same checks
// and then runs Submit (Galridex_TransferShebaMain.Submit.cs, GalridexWBS).
using SolvoVia.ViewModels;
using DNTPersianUtils.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoVia.Views.Sheba.Transfer
{
    public partial class Galridex_TransferShebaMain : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Checks run in a fixed order: source account, sheba entry, sheba length, amount present,
        /// amount nonzero, amount at least the configured minimum. The first failure writes its
        /// message to LA_Error and returns. Once every check passes, a Bill is built and the
        /// priority page opens modally, wrapping the confirm page.
        /// </summary>
        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            LogoutTimer.Stop();

            if (HesabSourcemodel.CurrentHesab == null)
            {
                LA_Error.Text = " لطفا حساب مبدا را انتخاب نمایید.";
                return;
            }

            if (string.IsNullOrWhiteSpace(CardDestinationEntry.Text))
            {
                LA_Error.Text = "لطفا شماره شبای حساب مقصد را وارد نمایید.";
                return;
            }

            // Dash and underscore separators from the entry are stripped before measuring. For
            // example, 24 digits typed with two dashes are 26 characters and become 24, which
            // passes.
            string CardNumber = CardDestinationEntry.Text.ConvertDigitChar().Replace("-", "").Replace("_", "");
            // Exactly 24 characters are required; 23 or 25 fail with the invalid-sheba message.
            if (CardNumber.Length != 24)
            {
                LA_Error.Text = "شماره شبا وارد شده نادرست است!";
                return;
            }

            if (PriceEntry.Value == null)
            {
                LA_Error.Text = " مبلغ را وارد نمایید ";
                return;
            }

            // The entry value goes through GetEnglishWordOfPersianWords and is then parsed as a
            // long.
            long InsertedPrice = Convert.ToInt64(PriceEntry.Value.ToString().GetEnglishWordOfPersianWords());
            if (InsertedPrice == 0)
            {
                LA_Error.Text = " مبلغ را وارد نمایید ";
                return;
            }


            // The value is compared against Config.MinimumTimeTransferSabtShenase. An amount equal
            // to the minimum passes.
            if (InsertedPrice < Config.MinimumTimeTransferSabtShenase)
            {
                LA_Error.Text = " مبلغ انتخابی کمتر از حداقل مجاز برای انتقال است";
                return;
            }

            try
            {
                // The Bill carries everything the confirm step needs: amount, comment, destination
                // sheba and the source account's alias, number, image, owner and type.
                var Bill = new Bill();

                Bill.Amount = InsertedPrice;
                Bill.Comment = DescriptionEntry.Text;
                Bill.DestinationCode = CardNumber;
                Bill.SourceAlias = HesabSourcemodel.CurrentHesab.Title;
                Bill.SourceCode = HesabSourcemodel.CurrentHesab.HesabNumberInStr;
                Bill.SourceImage = HesabSourcemodel.CurrentHesab.Image;
                // A "DepComm" account uses its own SourceOwnerName. Any other type uses the
                // logged-in customer's full name.
                if (HesabSourcemodel.CurrentHesab.Type == "DepComm")
                {
                    Bill.SourceOwnerName = HesabSourcemodel.CurrentHesab.SourceOwnerName;
                }
                else
                {
                    Bill.SourceOwnerName = StaticModels.CustumerViewModelLogin.fullname;
                }
                Bill.SourceType = HesabSourcemodel.CurrentHesab.Type;

                // The busy state is set only after the Bill is built, just before navigating.
                Btn_Submit.IsEnabled = false;
                Btn_SubmitLabel.TextColor = Color.Black;
                Btn_SubmitIndicator.IsVisible = true;
                Btn_SubmitIndicator.IsBusy = true;

                var GalridexTransferShebaConfirm = new Galridex_TransferShebaConfirm(Bill);
                // The confirm page is created first and handed to the priority page, which is
                // pushed modally with animation.
                await Navigation.PushModalAsync(new Galridex_PriorityPage(GalridexTransferShebaConfirm), true);
            }
            catch
            {
                // If building or navigating throws, an alert is shown and the button becomes
                // tappable again.
                await DisplayAlert("", "خطای سیستمی لطفا دوباره تلاش کنید", "بستن");
                Btn_SubmitLabel.TextColor = Color.White;
                Btn_Submit.IsEnabled = true;
                Btn_SubmitIndicator.IsVisible = false;
            }
        }
    }
}
