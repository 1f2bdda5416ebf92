using System;
using System.Windows.Input;
using FormsEssentials;
using torvano.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    /// <summary>
    /// The header bar of the app's pages: a menu or back icon, the title (or the header logo on
    /// Home) and up to two icon buttons on the right. Pages set it from XAML or from code, so
    /// every value is a bindable property that redraws its part when it changes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationDetailsView : ContentView
    {
        /// <summary>
        /// Opens the side menu; any other value of MenuImage is a back arrow.
        /// </summary>
        const string MenuIcon = "ic_menu";

        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(NavigationDetailsView), string.Empty, propertyChanged: OnHeaderChanged);
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// Pages pushed on the stack give no value, so the default is the back arrow.
        /// </summary>
        public static readonly BindableProperty MenuImageProperty = BindableProperty.Create(nameof(MenuImage), typeof(string), typeof(NavigationDetailsView), "ic_arrow", propertyChanged: OnHeaderChanged);
        public string MenuImage
        {
            get { return (string)GetValue(MenuImageProperty); }
            set { SetValue(MenuImageProperty, value); }
        }

        public static readonly BindableProperty MenuImageTintColorProperty = BindableProperty.Create(nameof(MenuImageTintColor), typeof(Color), typeof(NavigationDetailsView), Color.Default, propertyChanged: OnHeaderChanged);
        public Color MenuImageTintColor
        {
            get { return (Color)GetValue(MenuImageTintColorProperty); }
            set { SetValue(MenuImageTintColorProperty, value); }
        }

        public static readonly BindableProperty RightImageProperty = BindableProperty.Create(nameof(RightImage), typeof(string), typeof(NavigationDetailsView), string.Empty, propertyChanged: OnHeaderChanged);
        public string RightImage
        {
            get { return (string)GetValue(RightImageProperty); }
            set { SetValue(RightImageProperty, value); }
        }

        public static readonly BindableProperty RightImageTintColorProperty = BindableProperty.Create(nameof(RightImageTintColor), typeof(Color), typeof(NavigationDetailsView), Color.Default, propertyChanged: OnHeaderChanged);
        public Color RightImageTintColor
        {
            get { return (Color)GetValue(RightImageTintColorProperty); }
            set { SetValue(RightImageTintColorProperty, value); }
        }

        public static readonly BindableProperty RightCommandProperty = BindableProperty.Create(nameof(RightCommand), typeof(ICommand), typeof(NavigationDetailsView), null);
        public ICommand RightCommand
        {
            get { return (ICommand)GetValue(RightCommandProperty); }
            set { SetValue(RightCommandProperty, value); }
        }

        public static readonly BindableProperty SecondRightImageProperty = BindableProperty.Create(nameof(SecondRightImage), typeof(string), typeof(NavigationDetailsView), string.Empty, propertyChanged: OnHeaderChanged);
        public string SecondRightImage
        {
            get { return (string)GetValue(SecondRightImageProperty); }
            set { SetValue(SecondRightImageProperty, value); }
        }

        public static readonly BindableProperty SecondRightCommandProperty = BindableProperty.Create(nameof(SecondRightCommand), typeof(ICommand), typeof(NavigationDetailsView), null);
        public ICommand SecondRightCommand
        {
            get { return (ICommand)GetValue(SecondRightCommandProperty); }
            set { SetValue(SecondRightCommandProperty, value); }
        }

        /// <summary>
        /// Home shows the logo in place of the title.
        /// </summary>
        public static readonly BindableProperty IsHeaderLogoVisibleProperty = BindableProperty.Create(nameof(IsHeaderLogoVisible), typeof(bool), typeof(NavigationDetailsView), false, propertyChanged: OnHeaderChanged);
        public bool IsHeaderLogoVisible
        {
            get { return (bool)GetValue(IsHeaderLogoVisibleProperty); }
            set { SetValue(IsHeaderLogoVisibleProperty, value); }
        }

        public NavigationDetailsView()
        {
            InitializeComponent();
            UpdateHeader();
        }

        static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((NavigationDetailsView)bindable).UpdateHeader();
        }

        /// <summary>
        /// Redraws every part at once, since the parts are few.
        /// </summary>
        void UpdateHeader()
        {
            bool isMenu = MenuImage == MenuIcon;
            imgMenu.Source = MenuImage;
            imgMenu.IsVisible = !string.IsNullOrEmpty(MenuImage);
            imgMenu.TintColor = MenuImageTintColor;
            // Only the back arrow is mirrored for right-to-left languages.
            imgMenu.IsTransform = !isMenu;
            AutomationProperties.SetName(imgMenu, isMenu ? AppResources.LocalizationResources.menu : AppResources.LocalizationResources.back);

            lblTitle.Text = TitleText;
            lblTitle.IsVisible = !IsHeaderLogoVisible;
            imgLogo.IsVisible = IsHeaderLogoVisible;

            imgRight.Source = RightImage;
            imgRight.IsVisible = !string.IsNullOrEmpty(RightImage);
            imgRight.TintColor = RightImageTintColor;

            imgSecondRight.Source = SecondRightImage;
            imgSecondRight.IsVisible = !string.IsNullOrEmpty(SecondRightImage);
        }

        async void Menu_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (MenuImage == MenuIcon)
                {
                    // The header sits on a detail page, whose parent is the master page.
                    Element parent = Parent;
                    while (parent != null && !(parent is MainMasterPage))
                    {
                        parent = parent.Parent;
                    }

                    if (parent is MainMasterPage masterPage)
                    {
                        masterPage.ToggleMasterPage();
                        // The pages round or square their content frame with the menu.
                        MessagingCenter.Send<string, bool>("Frame", "UpdateFrameCorner", masterPage.IsPresented);
                    }
                }
                else
                {
                    await NavigationServices.ClosePage(true);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Right_Tapped(object sender, EventArgs e)
        {
            Execute(RightCommand);
        }

        void SecondRight_Tapped(object sender, EventArgs e)
        {
            Execute(SecondRightCommand);
        }

        static void Execute(ICommand command)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
