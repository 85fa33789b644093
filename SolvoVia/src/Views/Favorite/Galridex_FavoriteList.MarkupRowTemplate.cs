/*
 * Builds the visual row for one item in a list: a bordered white card with a logo image, two text
 * lines and a three-dot button, all bound by property name to a CurentHesab_List item.
 * LoadDataTemplate creates the whole view tree on each call and wraps it in a ViewCell. The
 * bindings have no explicit source, so they resolve against whatever BindingContext the cell is
 * given. The button's ButtonTag is bound to UidFavoritBankAccountString, and its Clicked is wired
 * to Btn_Select_Clicked, so that handler can read the row's value from the sender.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;
using SolvoVia.Service.Rest_Service_Models;
using SolvoVia.Connectivity_JWT;
using SolvoVia.Class;

namespace SolvoVia.Views.Favorite
{
    public partial class Galridex_FavoriteList : FormsControls.Base.AnimationPage
    {
#region Load Data Template
        /// <summary>
        /// Each call returns a new, independent cell with its own Clicked subscription. The two
        /// Application.Current.Resources lookups for the button's style and glyph are made during
        /// construction, so a missing key throws here through the ResourceDictionary indexer.
        /// </summary>
        internal object LoadDataTemplate()
        {
#region Design

            // The 10-unit bottom margin is the only spacing between stacked cards, and the 10-unit
            // padding insets the grid from the gray border.
            var ArrayCode = new Frame
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(10),
                CornerRadius = 5,
                BorderColor = Color.Gray,
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    StyleId = "CurentHesabView",
                    VerticalOptions = LayoutOptions.Fill,
                    FlowDirection = FlowDirection.RightToLeft,
                    
                    Children =
                     {
                        new Grid
                        {
                            // Columns are a fixed 60 for the logo, a star-sized middle for text
                            // and a fixed 20 for the button. For example, on a 360-wide row the
                            // padding leaves 340, and subtracting 60, 20 and two 10-unit gaps
                            // gives the text column 240. The RightToLeft flow direction set on the
                            // enclosing StackLayout is inherited here, so column 0 is laid out on
                            // the right.
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            ColumnSpacing = 10,
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) }

                            },
                            RowDefinitions =
                            {
                               new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                            },

                            Children =
                            {
                               new Image()
                               {
                                   // A 50×50 request inside the 60-wide column leaves 5 units on
                                   // each side once centred. AspectFit keeps the logo's
                                   // proportions inside that box.
                                   HeightRequest = 50,
                                   WidthRequest = 50,
                                   VerticalOptions = LayoutOptions.Center,
                                   Aspect = Aspect.AspectFit,
                                   HorizontalOptions = LayoutOptions.Center,
                                }
                                    .Bind(Image.SourceProperty, nameof(CurentHesab_List.ImageLogoSource)).Column(0),

                               new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    VerticalOptions = LayoutOptions.Center,
                                    Spacing = 10,
                                    Orientation = StackOrientation.Vertical,
                                     Children =
                                        {
                                          new Label()
                                            {
                                               // The first line is the smaller 10-point
                                               // Description, above the 12-point account text. With
                                               // the inherited right-to-left flow, Start aligns
                                               // both lines to the right edge.
                                               FontSize = 10,
                                               TextColor =  Color.Black,
                                               FontFamily = "IranSans-Bold",
                                               HorizontalOptions = LayoutOptions.Start,
                                            }
                                               .Bind(Label.TextProperty, nameof(CurentHesab_List.Description)),

                                           new Label()
                                            {
                                               FontSize = 12,
                                               TextColor =  Color.Black,
                                               FontFamily = "IranSans-Bold",
                                               HorizontalOptions = LayoutOptions.Start,
                                            }
                                               .Bind(Label.TextProperty, nameof(CurentHesab_List.DefinitionAccountForBinding)),

                                            }

                                }
                                    .Column(1),

                               new Controls.SfButtonWithtag 
                               {
                                      StyleId = "Btn_Select",
                                      VerticalOptions = LayoutOptions.Center,
                                      FontSize = 16,
                                      BackgroundColor = Color.Transparent,
                                      Padding = 0,
                                      Content = new Label
                                      {
                                          FontSize = 25,
                                          Style = (Style)Application.Current.Resources["ButtonHomeAndBackStyleFeather"],
                                          Text = (string)Application.Current.Resources["feather_ThreeDotVertical"],
                                      },
                                    }
                                    .Bind(Controls.SfButtonWithtag.ButtonTagProperty, nameof(CurentHesab_List.UidFavoritBankAccountString))
                                    .Row(row:0).Column(2)
                                    .Invoke(btn => btn.Clicked += Btn_Select_Clicked)
                               

                            }
                        }
                    }
                }
                    .Assign(out StackLayout CurentHesabView)
            };
            // The frame is wrapped in a ViewCell because list rows are cells, and the cell's
            // BindingContext flows down to every binding above.
            var MyData = new Xamarin.Forms.ViewCell { View = ArrayCode };


            // The cell is returned as object, so callers must cast it or pass it to an API that
            // accepts object.
            return MyData;
#endregion
        }
        #endregion
    }
}
