// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: loads the Forms application and passes the lifecycle and the back key to it.
using System;
using System.Linq;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>With no renderers, what is on screen is Application.Current.MainPage and its modal stack.</summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application m_application;
        bool m_started;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            m_application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (m_application == null) return;
            if (m_started) m_application.SendResume();
            else { m_started = true; m_application.SendStart(); }
        }

        protected override void OnStop()
        {
            base.OnStop();
            m_application?.SendSleep();
        }

        /// <summary>The top modal page, else the main page, may take the back key; a modal that does not is popped; else the activity ends.</summary>
        public override void OnBackPressed()
        {
            var main = m_application?.MainPage;
            if (main != null)
            {
                var modal = main.Navigation.ModalStack.LastOrDefault();
                if (modal != null)
                {
                    if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
                    return;
                }
                if (main.SendBackButtonPressed()) return;
            }
            base.OnBackPressed();
        }
    }
}
