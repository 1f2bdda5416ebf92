/*
 * A language picker page that shows English or Arabic as selected by flipping the layout
 * direction, title text and arrow rotation, and stores the choice in its view model. The
 * constructor preselects the saved language by calling the matching tap handler directly with null
 * arguments, so the handlers must not use sender or e. Each handler ends by calling
 * ChangeSelection to highlight its option. Exceptions are logged, not rethrown.
 */
using FormsEssentials;
using FormsEssentials.Controls;
using Xamarin.Forms.Xaml;
using torvano.Views;
using torvano.ViewModels;
using torvano.Models;

namespace torvano.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LanguagePage
	{
		LanguageViewModel viewModel;
		public LanguagePage()
		{
			InitializeComponent();

			PageName = AppResources.LocalizationResources.language;
			BindingContext = viewModel = new LanguageViewModel();

			// Any saved language other than English falls through to the Arabic branch.
			if (Helpers.Settings.SelectedLanguage.Language == AppLanguage.English)
				Handle_Tapped_English(null,null);
			else
				Handle_Tapped_Arabic(null,null);
		}

        void Handle_Tapped_English(object sender, System.EventArgs e)
        {
            try
            {
                FlowDirection = Xamarin.Forms.FlowDirection.LeftToRight;
                lblTitle.Text = "Select the Language";
                // The arrow is rotated 180 in left-to-right layout and 0 in the Arabic handler.
                imageArrow.Rotation = 180;
                viewModel.SelectedLanguage = AppLanguage.English;
				ChangeSelection(englishRoundView);
            }
            catch (System.Exception ex)
            {   
                ex.LogException();
            }
        }

		void Handle_Tapped_Arabic(object sender, System.EventArgs e)
		{
            try
            {
                FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
                lblTitle.Text = "حدد اللغة";
                imageArrow.Rotation = 0;
                viewModel.SelectedLanguage = AppLanguage.Arabic;
                ChangeSelection(arabicRoundView); 
            }
            catch (System.Exception ex)
            {   
                ex.LogException();
            }
		}

        void ChangeSelection(RoundedCornerView view){
            try
            {
                // Both option views are reset to unhighlighted first, so only the passed view ends
                // up highlighted; a missing resource key throws and is logged.
                arabicRoundView.FillColor = englishRoundView.FillColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["lightGrayBg"].ToString());
                arabicRoundView.BorderWidth = englishRoundView.BorderWidth = 0;
                view.FillColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["skyBlue"].ToString());
                view.BorderColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["lightGrayBg"].ToString());
                view.BorderWidth = 5;
            }
            catch (System.Exception ex)
            {   
                ex.LogException();
            }
        }
	}
}
