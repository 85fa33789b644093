#pragma warning disable 1591

namespace SolvoVia.Views.PassWord {
    
    
    public partial class Galridex_PasswordChangeMain : global::FormsControls.Base.AnimationPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Galridex_PasswordChangeMain));
            popupnotification_Hesab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.PopupLayout.SfPopupLayout>(this, "popupnotification_Hesab");
            Btn_Home = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Home");
            Btn_Back = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Back");
            Avv_User = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.AvatarView.SfAvatarView>(this, "Avv_User");
            Lbl_CustomerName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_CustomerName");
            Lbl_CustomerID = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lbl_CustomerID");
            LA_Error = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LA_Error");
            OldPasswordEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::SolvoVia.Controls.BorderlessEntry>(this, "OldPasswordEntry");
            NewPasswordEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::SolvoVia.Controls.BorderlessEntry>(this, "NewPasswordEntry");
            NewPasswordRetypeEntry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::SolvoVia.Controls.BorderlessEntry>(this, "NewPasswordRetypeEntry");
            Btn_Submit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Submit");
        }
        
        private global::Xamarin.Forms.DataTemplate CreateNotificationTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                var grid = new global::Xamarin.Forms.Grid();
                var iconLabel = new global::Xamarin.Forms.Label();
                var messageLabel = new global::Xamarin.Forms.Label();
                
                global::Xamarin.Forms.Internals.INameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
                nameScope.RegisterName("Lbl_popupnotification_Hesab", messageLabel);
                if (messageLabel.StyleId == null) {
                    messageLabel.StyleId = "Lbl_popupnotification_Hesab";
                }
                
                grid.ColumnSpacing = 5d;
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(50d) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                
                iconLabel.Style = (global::Xamarin.Forms.Style)FindStaticResource("ErrorIconLabelStyle");
                iconLabel.Text = (string)FindStaticResource("Notification");
                iconLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                iconLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                global::Xamarin.Forms.Grid.SetColumn(iconLabel, 0);
                grid.Children.Add(iconLabel);
                
                messageLabel.TextColor = global::Xamarin.Forms.Color.Black;
                global::Xamarin.Forms.Grid.SetColumn(messageLabel, 1);
                messageLabel.Margin = new global::Xamarin.Forms.Thickness(10d, 0d);
                messageLabel.FontFamily = "IranSans";
                messageLabel.Text = "شماره حساب وارده شده صحیح نمی باشد";
                messageLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                messageLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                grid.Children.Add(messageLabel);
                
                return grid;
            });
        }
        
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            return global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}

#pragma warning restore 1591
