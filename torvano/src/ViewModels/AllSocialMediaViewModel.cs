/*
 * Builds four commands that each open one fixed social media address through
 * CommonUtils.OpenURLAsync, and supplies an upper-cased localized page title. The constructor
 * calls BindData, which creates the commands, so they exist before a view binds to them; the
 * command properties raise no change notification. Every handler catches and logs its own
 * exception, because an exception leaving an async void method would not reach the command's
 * caller.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Torreria.Controllers;
using Torreria.Views;
using FormsEssentials;
using System.Windows.Input;
using torvano.AppResources;
using torvano.Models;
using System.IO.Compression;
using System.Net.Sockets;
using torvano.Helpers;

namespace torvano.ViewModels
{
    public class AllSocialMediaViewModel : BaseViewModel
    {
        private ObservableCollection<AllSocialMediaModel> _allAppsModelList;
        public ICommand FacebookCommand { get; private set; }
        public ICommand TwitterCommand { get; private set; }
        public ICommand InstagramCommand { get; private set; }
        public ICommand YoutubeCommand { get; private set; }
    

        public AllSocialMediaViewModel()
        {
          
            BindData();
        }

        public string NavigationTitle
        {
            get
            {
                // ToUpper without arguments uses the current culture, so the title's casing
                // follows the device culture.
                return LocalizationResources.torreRiaSocialMediaDes.ToUpper();
            }
        }

        /// <summary>
        /// Public and callable again; each call replaces all four commands with new instances, but
        /// nothing tells already bound views about the new ones.
        /// </summary>
        public void BindData()
        {
            try
            {
                FacebookCommand = new Command(FacebookLinkClick);
                TwitterCommand = new Command(TwitterLinkClick);
                InstagramCommand = new Command(InstagramLinkClick);
                YoutubeCommand = new Command(YoutubeLinkClick);
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }


        #region Command methods
        /// <summary>
        /// Takes any address and logs a failure the same way the four handlers below do; those
        /// handlers call CommonUtils.OpenURLAsync directly.
        /// </summary>
        async void OpenURL(string url)
        {
            try
            {
                await CommonUtils.OpenURLAsync(url);
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        /// <summary>
        /// The command parameter is ignored; the address is fixed.
        /// </summary>
        async void FacebookLinkClick(object arg)
        {
          
            try
            {
                await CommonUtils.OpenURLAsync("https://www.facebook.com/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        async void TwitterLinkClick(object arg)
        {
           

            try
            {
                await CommonUtils.OpenURLAsync("https://twitter.com/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

         async void YoutubeLinkClick(object arg)
        {
         

            try
            {
                await CommonUtils.OpenURLAsync("https://www.youtube.com/user/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        async void InstagramLinkClick(object arg)
        {
            try
            {
                await CommonUtils.OpenURLAsync("https://www.instagram.com/exampleaffairs/");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Assigning a new collection raises PropertyChanged for AllAppsModelList; additions and
        /// removals inside the collection are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<AllSocialMediaModel> AllAppsModelList
        {
            get
            {
                return _allAppsModelList;
            }
            set
            {
                _allAppsModelList = value;
                OnPropertyChanged("AllAppsModelList");
            }
        }

    }
}
