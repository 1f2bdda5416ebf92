/*
 * Edits one prayer's settings: the page builds its view model from the given prayer, lets the user
 * choose one adhan row, plays a preview of that row's audio, and shows the ikama delay. Tapping a
 * row clears the selection on every row, marks the tapped one, then has the view model update the
 * prayer data. Audio taps toggle playback, so at most one row is flagged as playing. When playback
 * ends, those flags are cleared, and leaving the page stops the player.
 */
using System;
using FormsEssentials;
using FormsEssentials.Pages;
using torvano.ViewModels;
using Torreria.Models.Home;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;

namespace torvano.Pages
{
    public partial class EditPrayerPage : BaseContentPage
    {
        EditPrayerViewModel viewModel;
        ISimpleAudioPlayer player;
        TimeSpan selectedTime;
        bool isIkamaEnable;
        int IkamaMinutes;
        string prayertimeval = string.Empty;
        public EditPrayerPage(Prayer selectedPrayer)
        {
            InitializeComponent();
            PageName = torvano.AppResources.LocalizationResources.prayer;
            // The view model is both the binding context and the source of ListData, which every
            // handler below walks.
            this.BindingContext = viewModel = new EditPrayerViewModel(selectedPrayer);
            // One shared player instance serves every row, so starting a new preview replaces
            // whatever was loaded before.
            player = CrossSimpleAudioPlayer.Current;
            prayertimeval = viewModel.PrayerTime;
            isIkamaEnable = selectedPrayer.IsIkamaEnable;
            // Taken from the prayer once at construction, so TimePicker_Tapped shows this starting
            // value.
            IkamaMinutes = selectedPrayer.IkamaMinAfterPrayer;
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var grid = sender as Grid;
                var Model = grid.BindingContext as AdhansModel;
                // Clearing every flag before setting the tapped one keeps exactly one row
                // selected.
                foreach (var adhan in viewModel.ListData)
                {
                    adhan.IsSelected = false;
                }
                Model.IsSelected = true;
                // Runs after the flags change, so the view model sees the new choice.
                viewModel.UpdatePryerData();

            }
            catch (Exception xe)
            {
                xe.LogException();
            }
        }

        void Handle_Tapped_Audio(object sender, EventArgs e)
        {
            try
            {
                var stackLayout = sender as StackLayout;
                var Model = stackLayout.BindingContext as AdhansModel;
                // A second tap on the row already playing acts as stop.
                if (Model.IsPlayAudio)
                {
                    Model.IsPlayAudio = false;
                    player.Stop();
                }
                else
                {
                    // Clearing the other rows first means a new preview leaves only this row
                    // showing as playing.
                    foreach (var adhan in viewModel.ListData)
                    {
                        adhan.IsPlayAudio = false;
                    }
                    Model.IsPlayAudio = true;
                    // The row's file is loaded before Play, so the shared player switches to the
                    // tapped adhan.
                    player.Load(Model.AudioFile);
                    player.Play();
                    // Once playback ends, every row's play flag is cleared, so no row still shows
                    // as playing. Taken off first, so repeated plays keep a single handler.
                    player.PlaybackEnded -= Player_PlaybackEnded;
                    player.PlaybackEnded += Player_PlaybackEnded;


                }
            }
            catch (Exception xe)
            {
                xe.LogException();
            }
        }

        void Player_PlaybackEnded(object sender, EventArgs e)
        {
            try
            {
                foreach (var adhan in viewModel.ListData)
                {
                    adhan.IsPlayAudio = false;
                }
            }
            catch (Exception xe)
            {
                xe.LogException();
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The player comes from CrossSimpleAudioPlayer.Current and outlives this page, so the
            // preview is stopped and its handler taken off here, or it would keep playing, and the
            // player would keep this page, after the screen closes.
            player.Stop();
            player.PlaybackEnded -= Player_PlaybackEnded;
        }
        void TimePicker_Tapped(object sender, EventArgs e)
        {
            try
            {
                // For example, 10 minutes shows "10", while 0 or a negative value shows "--".
                if (IkamaMinutes > 0)
                {
                    durationLabel.Text = IkamaMinutes.ToString();
                    isIkamaEnable = true;
                }
                else
                {
                    durationLabel.Text = "--";
                }
            }
            catch (Exception xe)
            {
                xe.LogException();
            }
        }
    }
}
