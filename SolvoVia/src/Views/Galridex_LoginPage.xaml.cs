/*
 * Builds the login page in code. Five popup layouts and the page content share the one cell of a
 * single grid, and the content is added last. Each popup's body is loaded by a template object
 * that is given the page along with that popup's template, view, layout and grid. The username and
 * password borders bind their color to their entry's focus through the page's converter.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using SolvoVia.ViewModels;
using Syncfusion.Licensing;
using SolvoVia.Helper;
using SolvoVia.Converters;
using SolvoVia.Controls;
using Plugin.Fingerprint;
using Plugin.DeviceInfo;
using FormsControls.Base;
using System.Resources;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.SfBusyIndicator.XForms;

namespace SolvoVia.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Galridex_LoginPage : AnimationPage {
		/// <summary>
		/// The waiting, network error and version popups have StaysOpen set to true; the error and
		/// alert popups have it set to false.
		/// </summary>
		private SfPopupLayout popupWaitingLogin;
		private SfPopupLayout PopupNetworkError;
		private SfPopupLayout PopupCheckVersion;
		private SfPopupLayout popupLayout;
		private SfPopupLayout popupAlert;
		/// <summary>
		/// The alert popup under the name its close button uses.
		/// </summary>
		private SfPopupLayout PopupLayout => popupAlert;
		private Frame Frm_Login;
		private Label UsernameEntryLabel;
		private BorderlessEntry UsernameEntry;
		private Label PasswordEntryLabel;
		private BorderlessEntry PasswordEntry;
		private SfButton Btn_Login;
		private Label Btn_SubmitLabel;
		/// <summary>
		/// Starts hidden and idle, next to the login label inside the button.
		/// </summary>
		private SfBusyIndicator Btn_SubmitIndicator;
		private SfButton Btn_FingerPrint;
		private Label Lbl_FingerPrintBtn;
		private Label Lbl_Message;
		private Label Lbl_Version;
		private SfButton Btn_Pishkhan;
		private Label Btn_PishkhanLabel;
		private SfBusyIndicator Btn_PishkhanIndicator;

		private void InitializeComponent() {
			Resources = new ResourceDictionary {
				{ "ColorConverter", new BooleanToColorConverter() },
				{ "InverseBoolConverter", new InverseBoolConverter() },
				{ "FirstValidationErrorConverter", new NameValidationConverter() }
			};
			FlowDirection = FlowDirection.RightToLeft;
			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.FromRgb(240, 243, 246);
			SetValue(AnimationPage.PageAnimationProperty, new SlidePageAnimation {
				Duration = AnimationDuration.Long,
				Subtype = AnimationSubtype.FromRight
			});

			var mainGrid = new Grid();
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// Waiting popup
			popupWaitingLogin = new SfPopupLayout { StaysOpen = true, OverlayMode = OverlayMode.Transparent };
			var waitingLoginView = new PopupView {
				ShowCloseButton = false,
				AnimationMode = AnimationMode.Zoom,
				ShowHeader = false,
				ShowFooter = false,
				HeaderHeight = 200,
				AutoSizeMode = AutoSizeMode.Height
			};
			var waitingLoginTemplate = new DataTemplate();
			((IDataTemplate)waitingLoginTemplate).LoadTemplate = new WaitingLoginTemplate {
				root = this,
				parentValues = new object[] { waitingLoginTemplate, waitingLoginView, popupWaitingLogin, mainGrid, this }
			}.LoadDataTemplate;
			waitingLoginView.ContentTemplate = waitingLoginTemplate;
			popupWaitingLogin.PopupView = waitingLoginView;
			mainGrid.Children.Add(popupWaitingLogin);

			// Network error popup
			PopupNetworkError = new SfPopupLayout { StaysOpen = true, OverlayMode = OverlayMode.Transparent };
			var networkErrorView = new PopupView {
				ShowCloseButton = false,
				AnimationMode = AnimationMode.Zoom,
				ShowHeader = false,
				ShowFooter = false,
				AutoSizeMode = AutoSizeMode.Height
			};
			var networkErrorTemplate = new DataTemplate();
			((IDataTemplate)networkErrorTemplate).LoadTemplate = new NetworkErrorTemplate {
				root = this,
				parentValues = new object[] { networkErrorTemplate, networkErrorView, PopupNetworkError, mainGrid, this }
			}.LoadDataTemplate;
			networkErrorView.ContentTemplate = networkErrorTemplate;
			PopupNetworkError.PopupView = networkErrorView;
			mainGrid.Children.Add(PopupNetworkError);

			// Version check popup
			PopupCheckVersion = new SfPopupLayout { StaysOpen = true, OverlayMode = OverlayMode.Transparent };
			var checkVersionView = new PopupView {
				ShowCloseButton = false,
				AnimationMode = AnimationMode.Zoom,
				ShowHeader = false,
				ShowFooter = false,
				AutoSizeMode = AutoSizeMode.Height
			};
			var checkVersionTemplate = new DataTemplate();
			((IDataTemplate)checkVersionTemplate).LoadTemplate = new CheckVersionTemplate {
				root = this,
				parentValues = new object[] { checkVersionTemplate, checkVersionView, PopupCheckVersion, mainGrid, this }
			}.LoadDataTemplate;
			checkVersionView.ContentTemplate = checkVersionTemplate;
			PopupCheckVersion.PopupView = checkVersionView;
			mainGrid.Children.Add(PopupCheckVersion);

			// Error popup
			popupLayout = new SfPopupLayout { StaysOpen = false, OverlayMode = OverlayMode.Transparent };
			popupLayout.Opening += popupErrorLayout_Opening;
			var errorView = new PopupView {
				ShowCloseButton = false,
				AnimationMode = AnimationMode.Zoom,
				ShowHeader = false,
				ShowFooter = false,
				AutoSizeMode = AutoSizeMode.Height
			};
			var errorTemplate = new DataTemplate();
			((IDataTemplate)errorTemplate).LoadTemplate = new ErrorTemplate {
				root = this,
				parentValues = new object[] { errorTemplate, errorView, popupLayout, mainGrid, this }
			}.LoadDataTemplate;
			errorView.ContentTemplate = errorTemplate;
			popupLayout.PopupView = errorView;
			mainGrid.Children.Add(popupLayout);

			// Alert popup
			popupAlert = new SfPopupLayout { StaysOpen = false, OverlayMode = OverlayMode.Transparent, HeightRequest = 200 };
			popupAlert.Opening += popupAlert_Opening;
			var alertView = new PopupView {
				ShowCloseButton = false,
				AnimationMode = AnimationMode.None,
				ShowHeader = false,
				ShowFooter = false,
				HeightRequest = 200
			};
			var alertTemplate = new DataTemplate();
			((IDataTemplate)alertTemplate).LoadTemplate = new AlertTemplate {
				root = this,
				parentValues = new object[] { alertTemplate, alertView, popupAlert, mainGrid, this }
			}.LoadDataTemplate;
			alertView.ContentTemplate = alertTemplate;
			popupAlert.PopupView = alertView;
			mainGrid.Children.Add(popupAlert);

			// Header background
			var headerStack = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromRgb(241, 244, 246)
			};
			Grid.SetColumn(headerStack, 0);
			Grid.SetRow(headerStack, 0);
			var headerFrame = new Frame {
				HeightRequest = 200,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0),
				Opacity = 0.5,
				Content = new Image {
					Source = "HeadBack.jpg",
					Aspect = Aspect.AspectFill
				}
			};
			headerStack.Children.Add(headerFrame);
			mainGrid.Children.Add(headerStack);

			// Page content
			var contentStack = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(contentStack, 0);
			Grid.SetRow(contentStack, 0);
			contentStack.Children.Add(new Image {
				Source = "LogoTitleHorizontal.png",
				HeightRequest = 90,
				WidthRequest = 150,
				Margin = new Thickness(30, 10, 30, 0)
			});

			Frm_Login = new Frame {
				CornerRadius = 25,
				Padding = new Thickness(10, 5, 10, 10),
				Margin = new Thickness(20),
				BackgroundColor = Color.White
			};
			var loginStack = new StackLayout {
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 24,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};

			// Username
			var usernameStack = new StackLayout();
			UsernameEntryLabel = new Label {
				FontSize = 12,
				Margin = new Thickness(0, 0, 10, 5),
				Style = (Style)Application.Current.Resources["EntryLabelStyle"],
				Text = "نام کاربری",
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			UsernameEntryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
			usernameStack.Children.Add(UsernameEntryLabel);
			UsernameEntry = new BorderlessEntry {
				FontSize = 12,
				Margin = new Thickness(15, 0),
				HeightRequest = 40,
				Style = (Style)Application.Current.Resources["BorderlessEntryStyle"],
				Keyboard = Keyboard.Plain
			};
			UsernameEntry.TextChanged += UsernameEntry_TextChanged;
			var usernameBorder = new SfBorder {
				Style = (Style)Application.Current.Resources["SignUpBorderlessEntryBorderStyle"]
			};
			usernameBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
			usernameBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)Resources["ColorConverter"], converterParameter: "3", source: UsernameEntry));
			var usernameGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			usernameGrid.Children.Add(UsernameEntry);
			usernameBorder.Content = usernameGrid;
			usernameStack.Children.Add(usernameBorder);
			loginStack.Children.Add(usernameStack);

			// Password
			var passwordStack = new StackLayout();
			PasswordEntryLabel = new Label {
				FontSize = 12,
				Margin = new Thickness(0, 0, 10, 5),
				Style = (Style)Application.Current.Resources["EntryLabelStyle"],
				Text = "کلمه عبور",
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			PasswordEntryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
			passwordStack.Children.Add(PasswordEntryLabel);
			PasswordEntry = new BorderlessEntry {
				FontSize = 12,
				Margin = new Thickness(15, 0),
				HeightRequest = 40,
				Keyboard = Keyboard.Plain,
				IsPassword = true,
				Style = (Style)Application.Current.Resources["BorderlessEntryStyle"]
			};
			var passwordBorder = new SfBorder {
				Style = (Style)Application.Current.Resources["SignUpBorderlessEntryBorderStyle"]
			};
			passwordBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-Bg");
			passwordBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", converter: (IValueConverter)Resources["ColorConverter"], converterParameter: "3", source: PasswordEntry));
			var passwordGrid = new Grid {
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			passwordGrid.Children.Add(PasswordEntry);
			passwordBorder.Content = passwordGrid;
			passwordStack.Children.Add(passwordBorder);
			loginStack.Children.Add(passwordStack);

			// Login button
			Btn_Login = new SfButton {
				FontSize = 12,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 120,
				Style = (Style)Application.Current.Resources["GradientButtonStyle"],
				Text = "ورود"
			};
			Btn_Login.Clicked += Btn_Login_Clicked;
			var loginButtonContent = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 5
			};
			Btn_SubmitLabel = new Label {
				FontSize = 12,
				Text = "ورود",
				FontFamily = "IranSans",
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			loginButtonContent.Children.Add(Btn_SubmitLabel);
			Btn_SubmitIndicator = new SfBusyIndicator {
				IsVisible = false,
				IsBusy = false,
				AnimationType = AnimationTypes.CircularMaterial,
				TextColor = Color.White,
				EnableAnimation = true,
				ViewBoxWidth = 30,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				ViewBoxHeight = 30
			};
			loginButtonContent.Children.Add(Btn_SubmitIndicator);
			Btn_Login.Content = loginButtonContent;
			loginStack.Children.Add(Btn_Login);

			Frm_Login.Content = loginStack;
			contentStack.Children.Add(Frm_Login);

			// Fingerprint button
			Btn_FingerPrint = new SfButton {
				FontSize = 12,
				BackgroundColor = Color.Transparent,
				WidthRequest = 100,
				HeightRequest = 140,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Btn_FingerPrint.SetValue(SfBorder.CornerRadiusProperty, new Thickness(10));
			Btn_FingerPrint.Clicked += Btn_FingerPrint_Clicked;
			var fingerPrintContent = new StackLayout {
				BackgroundColor = Color.Transparent
			};
			fingerPrintContent.Children.Add(new Image {
				Source = "Fingerprint.png",
				HeightRequest = 64,
				HorizontalOptions = LayoutOptions.Center
			});
			Lbl_FingerPrintBtn = new Label {
				Text = "ورورد با اثر انگشت",
				FontSize = 12,
				TextColor = Color.Black,
				FontFamily = "IranSans",
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			fingerPrintContent.Children.Add(Lbl_FingerPrintBtn);
			Btn_FingerPrint.Content = fingerPrintContent;
			contentStack.Children.Add(Btn_FingerPrint);

			// Message and version
			Lbl_Message = new Label {
				TextType = TextType.Html,
				Padding = new Thickness(10, 5, 10, 10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				FontFamily = "IranSans",
				FontSize = 18
			};
			Lbl_Message.SetDynamicResource(Label.TextColorProperty, "Dull-Red");
			contentStack.Children.Add(Lbl_Message);
			Lbl_Version = new Label {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				FontSize = 14,
				TextColor = Color.Black,
				FontFamily = "IranSans"
			};
			contentStack.Children.Add(Lbl_Version);

			// Service desk button
			Btn_Pishkhan = new SfButton {
				FontSize = 12,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 120,
				Style = (Style)Application.Current.Resources["GradientButtonBlueStyle"],
				Text = ""
			};
			Btn_Pishkhan.Clicked += Btn_Pishkhan_Clicked;
			var pishkhanContent = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 5
			};
			Btn_PishkhanLabel = new Label {
				FontSize = 12,
				Text = "",
				FontFamily = "IranSans",
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			pishkhanContent.Children.Add(Btn_PishkhanLabel);
			Btn_PishkhanIndicator = new SfBusyIndicator {
				IsVisible = false,
				IsBusy = false,
				AnimationType = AnimationTypes.CircularMaterial,
				TextColor = Color.White,
				EnableAnimation = true,
				ViewBoxWidth = 30,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				ViewBoxHeight = 30
			};
			pishkhanContent.Children.Add(Btn_PishkhanIndicator);
			Btn_Pishkhan.Content = pishkhanContent;
			contentStack.Children.Add(Btn_Pishkhan);

			mainGrid.Children.Add(contentStack);
			Content = mainGrid;
		}
	}
}
