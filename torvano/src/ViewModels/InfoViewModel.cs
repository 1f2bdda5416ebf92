/*
 * Gives the info screen an upper-cased localized title and four commands, each of which opens a
 * different page through NavigationServices.OpenPage. Each command logs any exception from its
 * navigation instead of letting it escape.
 */
using System;
using System.Windows.Input;
using FormsEssentials;
using torvano.AppResources;
using torvano.Pages;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class InfoViewModel : BaseViewModel
    {
        public InfoViewModel()
        {

        }

        #region Properties
        public string NavigationTitle
        {
            // The title is built from the resource on every read, so it follows whatever culture
            // LocalizationResources currently uses. No change notification is raised when that
            // culture changes.
            get { return LocalizationResources.torreRiaDes.ToUpper(); }
        }
        #endregion

        #region Commands
        public ICommand AboutCommand
        {
            get
            {
                // Every read of the property builds a new Command. The async lambda catches its
                // own exceptions, so a failed navigation is only logged and never reaches the
                // caller.
                return new Command(async () =>
                {
                    try
                    {
                        await NavigationServices.OpenPage(new AboutPage(), true);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });
            }
        }

        public ICommand TORRERIAAppsCommand
        {
            get
            {
                // Same pattern as AboutCommand: a new Command on each read, with navigation
                // failures caught and logged.
                return new Command(async () =>
                {
                    try
                    {
                        await NavigationServices.OpenPage(new AllAppsPage(), true);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });
            }
        }

        public ICommand TORRERIASocialMediaCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await NavigationServices.OpenPage(new AllSocialMediaPage(), true);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });
            }
        }

        public ICommand TORRERIAContactUsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await NavigationServices.OpenPage(new ContactUsPage(), true);
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                });
            }
        }
        #endregion
    }
}
