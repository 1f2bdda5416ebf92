/*
 * Keeps one of five content views visible at a time and highlights the matching label and icon in
 * a tab bar. The constructor attaches a MainViewModel and shows Dashboard first. Each tap handler
 * calls SetView only if its target view is hidden. SetView hides every view, shows the requested
 * one, then recolors all tab labels and icons from application theme resources, logging any
 * exception instead of letting it escape.
 */
using torvano.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsEssentials;
using torvano.Views;

namespace torvano.Pages
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage
    {
        public MainPage()
        {
            InitializeComponent();

            PageName = "MainPage";
            BindingContext = new MainViewModel();

            // Choosing Dashboard here means one view is visible and its tab highlighted from the
            // start; without this call, visibility and tab colors stay as InitializeComponent left
            // them.
            SetView(MainViewEnum.Dashboard);
        }

        private void Handle_Tapped_Dashboard(object sender, System.EventArgs e)
        {
            // Tapping the tab that is already shown does nothing, so the page is not hidden and
            // recolored for no change.
            if (!dashboardView.IsVisible)
            {
                SetView(MainViewEnum.Dashboard);
            }
        }

        private void Handle_Tapped_Masjids(object sender, System.EventArgs e)
        {
            if (!masjidsView.IsVisible)
            {
                SetView(MainViewEnum.Masjids);
            }
        }

        private void Handle_Tapped_Notifications(object sender, System.EventArgs e)
        {
            if (!notificationsView.IsVisible)
            {
                SetView(MainViewEnum.Notifications);
            }
        }

        public void Handle_Tapped_Others(object sender, System.EventArgs e)
        {
            if (!othersView.IsVisible)
            {
                SetView(MainViewEnum.Others);
            }
        }

        private void Handle_Tapped_Chat(object sender, System.EventArgs e)
        {
            if (!chatView.IsVisible)
            {
                SetView(MainViewEnum.Chat);
            }
        }

        void SetView(MainViewEnum mainView)
        {
            // Hiding all five first means at most one view is visible after the switch; a value
            // that matches no case leaves every view hidden.
            dashboardView.IsVisible = false;
            masjidsView.IsVisible = false;
            notificationsView.IsVisible = false;
            othersView.IsVisible = false;
            chatView.IsVisible = false;

            try
            {
                switch (mainView)
                {
                    case MainViewEnum.Dashboard:
                        dashboardView.IsVisible = true;
                        break;
                    case MainViewEnum.Masjids:
                        masjidsView.IsVisible = true;
                        break;
                    case MainViewEnum.Notifications:
                        notificationsView.IsVisible = true;
                        break;
                    case MainViewEnum.Others:
                        othersView.IsVisible = true;
                        break;
                    case MainViewEnum.Chat:
                        chatView.IsVisible = true;
                        break;
                }

                // Colors are read from application resources on every call; if a key is missing,
                // the indexer throws inside the try, so the chosen view is still shown but the tab
                // colors stay as they were and the exception is logged.
                Color color = Color.FromHex(Application.Current.Resources["themeDarkColor"].ToString());
                Color color2 = Color.FromHex(Application.Current.Resources["grayColor"].ToString());
                

                // Each label and icon pair gets the dark theme color only for the selected tab and
                // gray otherwise; for example, SetView(Chat) darkens lblChat and imgChat and turns
                // the other eight controls gray.
                lblDashboard.TextColor = (mainView == MainViewEnum.Dashboard) ? color : color2;
                imgDashboard.TintColor = (mainView == MainViewEnum.Dashboard) ? color : color2;

                lblMasjids.TextColor = (mainView == MainViewEnum.Masjids) ? color : color2;
                imgMasjids.TintColor = (mainView == MainViewEnum.Masjids) ? color : color2;

                lblNotifications.TextColor = (mainView == MainViewEnum.Notifications) ? color : color2;
                imgNotifications.TintColor = (mainView == MainViewEnum.Notifications) ? color : color2;

                lblOthers.TextColor = (mainView == MainViewEnum.Others) ? color : color2;
                imgOthers.TintColor = (mainView == MainViewEnum.Others) ? color : color2;

                lblChat.TextColor = (mainView == MainViewEnum.Chat) ? color : color2;
                imgChat.TintColor = (mainView == MainViewEnum.Chat) ? color : color2;

            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
