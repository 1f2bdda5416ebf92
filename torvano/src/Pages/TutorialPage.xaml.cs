/*
 * A tutorial carousel is paired with a row of dot buttons, one per item in the view model's
 * tutorial list. The constructor builds the view model and the dot layout, styles the dots, and
 * subscribes to the carousel's position changes. Each position change restyles the dots, sets the
 * view model's current item, and shows Done instead of Skip on the last slide. Tapping a dot moves
 * the carousel, and OnDisappearing removes the subscription.
 */
using System;

using FormsEssentials;
using FormsEssentials.Controls;
using FormsEssentials.Pages;

using torvano.AppResources;
using torvano.Models;
using torvano.ViewModels;

using Xamarin.Forms;

namespace torvano.Pages
{
    public partial class TutorialPage : BaseContentPage
    {
        TutorialViewModel viewModel;
        private bool _isMainPage, _isFromSettings;

        int dotSize = 6;
        DotButtonsLayout dotLayout;

        public TutorialPage(bool isMainPage = false, bool isFromSettings = false)
        {
            try
            {
                InitializeComponent();
                PageName = LocalizationResources.tutorial1Desc;

                NavigationPage.SetHasNavigationBar(this, false);

                _isMainPage = isMainPage;
                _isFromSettings = isFromSettings;
                // The same instance serves as binding context and as the source of the tutorial
                // list used below.
                BindingContext = viewModel = new TutorialViewModel(_isMainPage, _isFromSettings);

                if (dotLayout == null)
                    dotLayout = new DotButtonsLayout(viewModel.TutorialModelList.Count,
                                               Color.FromHex(Application.Current.Resources["lighBlack"].ToString()),
                                               Color.FromHex(Application.Current.Resources["grayColor"].ToString()), dotSize)
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };

                // This must run after dotLayout is created, because it reads dotLayout.dots.
                AddCarouselDots();
    
                carouselIntro.PositionChanged += Handle_PositionSelected;
            }catch(Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The page stops receiving position events once it leaves the screen.
            carouselIntro.PositionChanged -= Handle_PositionSelected;

            // Requests a collection of generations 0 and 1.
            GC.Collect(1);
        }

        #region Dot operation
        void AddCarouselDots()
        {
            dotStackLayout.Children.Clear();

            for (int i = 0; i < dotLayout.dots.Length; i++)
            {
                // Index 0 starts highlighted to match the carousel's initial position.
                dotLayout.dots[i].BackgroundColor = i == 0 ? Color.FromHex(Application.Current.Resources["lighBlack"].ToString()) : Color.FromHex(Application.Current.Resources["grayColor"].ToString());
                // The highlighted dot is dotSize + 2 = 8 units square; the others are 6.
                dotLayout.dots[i].HeightRequest = dotLayout.dots[i].WidthRequest = i == 0 ? dotSize + 2 : dotSize;
                // Half the width makes each dot round: 8 gives a radius of 4, and 6 gives 3.
                dotLayout.dots[i].CornerRadius = Convert.ToInt32(dotLayout.dots[i].WidthRequest / 2);
                dotLayout.dots[i].Clicked += Dot_Clicked;

            }

            dotStackLayout.Children.Add(dotLayout);

            dotStackLayout.BackgroundColor = Color.Transparent;
        }

        void Handle_PositionSelected(object sender, PositionChangedEventArgs e)
        {
            var args = e.CurrentPosition;
            for (int i = 0; i < dotLayout.dots.Length; i++)
            {
                // Uses the same highlight rule as AddCarouselDots, keyed to the new position
                // instead of 0.
                dotLayout.dots[i].BackgroundColor = args == i ? Color.FromHex(Application.Current.Resources["lighBlack"].ToString()) : Color.FromHex(Application.Current.Resources["grayColor"].ToString());
                dotLayout.dots[i].HeightRequest = dotLayout.dots[i].WidthRequest = args == i ? dotSize + 2 : dotSize;
                dotLayout.dots[i].CornerRadius = Convert.ToInt32(dotLayout.dots[i].WidthRequest / 2);

            }
           
            SetTutorialData(args);
        }

        private void SetTutorialData(int pos)
        {
            try
            {
                viewModel.TutorialModel = viewModel.TutorialModelList[pos];

                // This reads carouselIntro.Position rather than pos; on the final item, Skip is
                // hidden and Done is shown.
                if (carouselIntro.Position == viewModel.TutorialModelList.Count - 1)
                {
                    lblSkip.IsVisible = false;
                    lblDone.IsVisible = true;
                }
                else
                {
                    lblSkip.IsVisible = true;
                    lblDone.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            
        }

        void Dot_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If sender is not a DotButton, the cast yields null, and the exception is caught
                // and logged.
                carouselIntro.Position = (sender as DotButton).index;
            }catch(Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion
    }
}
