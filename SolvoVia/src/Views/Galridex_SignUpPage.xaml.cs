/*
 * Builds the sign-up page's whole visual tree in code, with a mobile-number entry, a national-code
 * entry, a register button and a result label inside a rounded frame. Each entry binds its text,
 * validity and first error to the view model's MobileNumber or NationalCode object. An error icon
 * is shown whenever its validation label is visible, and the border colour follows the entry's
 * focus.
 */
namespace SolvoVia.Views
{
    using global::Syncfusion.XForms.PopupLayout;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::FormsControls.Base;
    using global::SolvoVia.Converters;
    using global::Syncfusion.XForms.Buttons;
    using global::Syncfusion.XForms.Border;
    using global::SolvoVia.Behaviors;
    using global::SolvoVia.Controls;
    using global::SolvoVia.ViewModels;
    using global::Syncfusion.SfBusyIndicator.XForms;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    public partial class Galridex_SignUpPage : FormsControls.Base.AnimationPage
    {
        /// <summary>
        /// Each validation label is created before its error icon so the icon's visibility can bind
        /// to the label.
        /// </summary>
        private SfPopupLayout popupLayout;
        private Frame Frm_Login;
        private Label MobileNumberEntryLabel;
        private BorderlessEntry MobileNumberEntry;
        private Label MobileNumberValidationLabel;
        private Label NationalCodeEntryLabel;
        private BorderlessEntry NationalCodeEntry;
        private Label NationalCodeValidationLabel;
        private SfButton Btn_Register;
        private Label Btn_SubmitLabel;
        private SfBusyIndicator Btn_SubmitIndicator;
        private Label Lbl_RegisterMessage;
        
        /// <summary>
        /// The page-local Resources are set first because later bindings look up their converters
        /// from them. The popup, header and content all share row 0 and column 0 of rootGrid, so
        /// they overlap, and the content is drawn on top.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "ColorConverter", new BooleanToColorConverter() },
                { "InverseBoolConverter", new InverseBoolConverter() },
                { "FirstValidationErrorConverter", new NameValidationConverter() }
            };

            FlowDirection = FlowDirection.RightToLeft;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromHex("#F0F3F6");
            SetValue(AnimationPage.PageAnimationProperty, new SlidePageAnimation
            {
                Duration = AnimationDuration.Long,
                Subtype = AnimationSubtype.FromRight
            });
            BindingContext = new Galridex_SignUpPageViewModel();

            var appResources = Application.Current.Resources;

            popupLayout = new SfPopupLayout();
            Frm_Login = new Frame();
            MobileNumberEntryLabel = new Label();
            MobileNumberEntry = new BorderlessEntry();
            MobileNumberValidationLabel = new Label();
            NationalCodeEntryLabel = new Label();
            NationalCodeEntry = new BorderlessEntry();
            NationalCodeValidationLabel = new Label();
            Btn_Register = new SfButton();
            Btn_SubmitLabel = new Label();
            Btn_SubmitIndicator = new SfBusyIndicator();
            Lbl_RegisterMessage = new Label();

            // Popup
            popupLayout.Opening += popupErrorLayout_Opening;
            popupLayout.StaysOpen = false;
            popupLayout.SetValue(SfPopupLayout.OverlayModeProperty, OverlayMode.Transparent);
            popupLayout.PopupView = new PopupView
            {
                ShowCloseButton = false,
                ShowFooter = false,
                ShowHeader = false,
                ContentTemplate = CreatePopupContentTemplate()
            };

            // Header background
            var headerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F1F4F6")
            };
            Grid.SetColumn(headerLayout, 0);
            Grid.SetRow(headerLayout, 0);
            headerLayout.Children.Add(new Frame
            {
                HeightRequest = 200,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Opacity = 0.5,
                Content = new Image
                {
                    Source = "HeadBack.jpg",
                    Aspect = Aspect.AspectFill
                }
            });

            // Mobile number
            MobileNumberEntryLabel.FontSize = 12;
            MobileNumberEntryLabel.Margin = new Thickness(0, 0, 10, 5);
            MobileNumberEntryLabel.Style = (Style)appResources["EntryLabelStyle"];
            MobileNumberEntryLabel.Text = "شماره موبایل باید در صندوق به نام شما ثبت باشد";
            MobileNumberEntryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
            MobileNumberEntryLabel.VerticalOptions = LayoutOptions.FillAndExpand;

            MobileNumberEntry.Margin = new Thickness(15, 0);
            MobileNumberEntry.HeightRequest = 40;
            MobileNumberEntry.Placeholder = "شماره موبایل";
            MobileNumberEntry.Unfocused += MobileNumberEntry_Unfocused;
            MobileNumberEntry.Style = (Style)appResources["BorderlessEntryStyle"];
            MobileNumberEntry.SetBinding(Entry.TextProperty, new Binding("MobileNumber.Value"));
            MobileNumberEntry.Keyboard = Keyboard.Numeric;
            var mobileNumberBehaviour = new EntryLineValidationBehaviour();
            mobileNumberBehaviour.SetBinding(EntryLineValidationBehaviour.IsValidProperty, new Binding("MobileNumber.IsValid"));
            MobileNumberEntry.Behaviors.Add(mobileNumberBehaviour);

            var mobileNumberErrorIcon = new Label();
            Grid.SetColumn(mobileNumberErrorIcon, 1);
            mobileNumberErrorIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: MobileNumberValidationLabel));
            mobileNumberErrorIcon.Style = (Style)appResources["ErrorIconLabelStyle"];
            mobileNumberErrorIcon.Text = (string)appResources["Error"];

            var mobileNumberGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            mobileNumberGrid.Children.Add(MobileNumberEntry);
            mobileNumberGrid.Children.Add(mobileNumberErrorIcon);

            var mobileNumberBorder = new SfBorder();
            mobileNumberBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
            mobileNumberBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)Resources["ColorConverter"], converterParameter: "3", source: MobileNumberEntry));
            mobileNumberBorder.Style = (Style)appResources["SignUpBorderlessEntryBorderStyle"];
            mobileNumberBorder.Content = mobileNumberGrid;

            MobileNumberValidationLabel.FontSize = 14;
            MobileNumberValidationLabel.Margin = new Thickness(15, -3, 0, 0);
            MobileNumberValidationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("MobileNumber.IsValid", converter: (IValueConverter)Resources["InverseBoolConverter"]));
            MobileNumberValidationLabel.Style = (Style)appResources["SimpleLabelStyle"];
            MobileNumberValidationLabel.SetBinding(Label.TextProperty, new Binding("MobileNumber.Errors", converter: (IValueConverter)Resources["FirstValidationErrorConverter"]));
            MobileNumberValidationLabel.SetDynamicResource(Label.TextColorProperty, "Red");
            MobileNumberValidationLabel.VerticalOptions = LayoutOptions.FillAndExpand;

            var mobileNumberLayout = new StackLayout();
            mobileNumberLayout.Children.Add(MobileNumberEntryLabel);
            mobileNumberLayout.Children.Add(mobileNumberBorder);
            mobileNumberLayout.Children.Add(MobileNumberValidationLabel);

            // National code
            NationalCodeEntryLabel.FontSize = 14;
            NationalCodeEntryLabel.Margin = new Thickness(0, 0, 10, 5);
            NationalCodeEntryLabel.Style = (Style)appResources["EntryLabelStyle"];
            NationalCodeEntryLabel.Text = "کد ملی";
            NationalCodeEntryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
            NationalCodeEntryLabel.VerticalOptions = LayoutOptions.FillAndExpand;

            NationalCodeEntry.FontSize = 12;
            NationalCodeEntry.Margin = new Thickness(15, 0);
            NationalCodeEntry.HeightRequest = 40;
            NationalCodeEntry.Placeholder = "کد ملی";
            NationalCodeEntry.Unfocused += NationalCodeEntry_Unfocused;
            NationalCodeEntry.Keyboard = Keyboard.Numeric;
            NationalCodeEntry.Style = (Style)appResources["BorderlessEntryStyle"];
            NationalCodeEntry.SetBinding(Entry.TextProperty, new Binding("NationalCode.Value"));
            var nationalCodeBehaviour = new EntryLineValidationBehaviour();
            nationalCodeBehaviour.SetBinding(EntryLineValidationBehaviour.IsValidProperty, new Binding("NationalCode.IsValid"));
            NationalCodeEntry.Behaviors.Add(nationalCodeBehaviour);

            var nationalCodeErrorIcon = new Label();
            nationalCodeErrorIcon.FontSize = 12;
            Grid.SetColumn(nationalCodeErrorIcon, 1);
            nationalCodeErrorIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: NationalCodeValidationLabel));
            nationalCodeErrorIcon.Style = (Style)appResources["ErrorIconLabelStyle"];
            nationalCodeErrorIcon.Text = (string)appResources["Error"];

            var nationalCodeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            nationalCodeGrid.Children.Add(NationalCodeEntry);
            nationalCodeGrid.Children.Add(nationalCodeErrorIcon);

            var nationalCodeBorder = new SfBorder();
            nationalCodeBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
            nationalCodeBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)Resources["ColorConverter"], converterParameter: "3", source: NationalCodeEntry));
            nationalCodeBorder.Style = (Style)appResources["SignUpBorderlessEntryBorderStyle"];
            nationalCodeBorder.Content = nationalCodeGrid;

            NationalCodeValidationLabel.FontSize = 12;
            NationalCodeValidationLabel.Margin = new Thickness(15, -3, 0, 0);
            NationalCodeValidationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NationalCode.IsValid", converter: (IValueConverter)Resources["InverseBoolConverter"]));
            NationalCodeValidationLabel.Style = (Style)appResources["SimpleLabelStyle"];
            NationalCodeValidationLabel.SetBinding(Label.TextProperty, new Binding("NationalCode.Errors", converter: (IValueConverter)Resources["FirstValidationErrorConverter"]));
            NationalCodeValidationLabel.SetDynamicResource(Label.TextColorProperty, "Red");
            NationalCodeValidationLabel.VerticalOptions = LayoutOptions.FillAndExpand;

            var nationalCodeLayout = new StackLayout();
            nationalCodeLayout.Children.Add(NationalCodeEntryLabel);
            nationalCodeLayout.Children.Add(nationalCodeBorder);
            nationalCodeLayout.Children.Add(NationalCodeValidationLabel);

            // Register button
            Btn_Register.FontSize = 12;
            Btn_Register.Clicked += Btn_Register_Clicked;
            Btn_Register.HorizontalOptions = LayoutOptions.FillAndExpand;
            Btn_Register.Style = (Style)appResources["GradientButtonStyle"];

            var buttonContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 5
            };

            Btn_SubmitLabel.FontSize = 12;
            Btn_SubmitLabel.Text = "ثبت نام";
            Btn_SubmitLabel.FontFamily = "IranSans";
            Btn_SubmitLabel.TextColor = Color.White;
            Btn_SubmitLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Btn_SubmitLabel.VerticalOptions = LayoutOptions.Center;
            buttonContent.Children.Add(Btn_SubmitLabel);

            Btn_SubmitIndicator.IsVisible = false;
            Btn_SubmitIndicator.IsBusy = false;
            Btn_SubmitIndicator.AnimationType = AnimationTypes.CircularMaterial;
            Btn_SubmitIndicator.TextColor = Color.White;
            Btn_SubmitIndicator.EnableAnimation = true;
            Btn_SubmitIndicator.ViewBoxWidth = 30;
            Btn_SubmitIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Btn_SubmitIndicator.ViewBoxHeight = 30;
            buttonContent.Children.Add(Btn_SubmitIndicator);

            Btn_Register.Content = buttonContent;

            // Result message
            Lbl_RegisterMessage.TextType = TextType.Html;
            Lbl_RegisterMessage.SetDynamicResource(Label.TextColorProperty, "Dull-Red");
            Lbl_RegisterMessage.FontSize = 14;

            var formLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 24,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            formLayout.Children.Add(mobileNumberLayout);
            formLayout.Children.Add(nationalCodeLayout);
            formLayout.Children.Add(Btn_Register);
            formLayout.Children.Add(Lbl_RegisterMessage);

            Frm_Login.CornerRadius = 25;
            Frm_Login.Padding = new Thickness(10, 5, 10, 10);
            Frm_Login.Margin = new Thickness(20);
            Frm_Login.BackgroundColor = Color.White;
            Frm_Login.Content = formLayout;

            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(contentLayout, 0);
            Grid.SetRow(contentLayout, 0);
            contentLayout.Children.Add(new Image
            {
                Source = "LogoTitleHorizontal.png",
                HeightRequest = 90,
                WidthRequest = 150,
                Margin = new Thickness(30, 10, 30, 0)
            });
            contentLayout.Children.Add(Frm_Login);

            var rootGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            rootGrid.Children.Add(popupLayout);
            rootGrid.Children.Add(headerLayout);
            rootGrid.Children.Add(contentLayout);

            Content = rootGrid;
        }
    }
}
