/*
 * Handles a scheduled prayer alarm broadcast by turning it into a system notification. The intent
 * carries a Prayer serialized as XML. The handler deserializes it and drops it if it is more than
 * ten minutes late or the user has switched that prayer type off. Otherwise it picks a sound from
 * the saved prayer settings, though Iqamah, Al Jumuah and unknown types are forced to beep. On
 * Android 8.0 and later the sound is attached to a notification channel whose id embeds the sound
 * id; on older versions it is set on the builder itself.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Torreria.Models.Home;
using torvano.Droid.DependencyServices;
using torvano.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using torvano.Models;
using System.IO;
using System.Collections.Generic;
using Android.Net;



namespace torvano.Droid.DependencyServices
{
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class ScheduledAlarmHandler : BroadcastReceiver
    {
        /// <summary>
        /// Extra key holding the Prayer XML; whatever schedules the alarm must store the payload
        /// under this same key.
        /// </summary>
        public const String LocalNotificationKey = "LocalNotification";
        public override void OnReceive(Context context, Intent intent)
        {
            // The UI culture is set from the saved language before any notification text is
            // assembled.
            if (torvano.Helpers.Settings.SelectedLanguage.Language == AppLanguage.Arabic)
            {
                CultureInfo.CurrentUICulture = new CultureInfo("ar");
            }
            else
            {
                CultureInfo.CurrentUICulture = new CultureInfo("en");
            }

            // A missing extra gives null here, and the StringReader in DeserializeNotification
            // then throws, so the receiver ends without posting anything.
            string notificationMessage = intent.GetStringExtra(LocalNotificationKey);
            Prayer notification = DeserializeNotification(notificationMessage);

            List<PrayerNotificationModel> prayerList = torvano.Helpers.Settings.PrayerNotificationModelList;

            // Seconds are dropped before the lateness check. A prayer at 10:15 is still shown when
            // the alarm runs at 10:25:40, because 10:25 minus ten minutes equals 10:15 and Compare
            // returns 0; from 10:26 on it is dropped.
            var now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            if (DateTime.Compare(now.AddMinutes(-10), notification.FinalDateTime) > 0)
            {
                return;
            }

            // The Iqamah id is used when it parses to a positive number; an empty or non-numeric
            // value leaves 0 and falls back to PrayerTimeId. Notify replaces a shown notification
            // with the same id, so two alarms that resolve to the same number leave only the later
            // one visible.
            int notificationId = 0;
            int.TryParse(notification.PrayerWithIKamahId, out notificationId);
            notificationId = notificationId > 0 ? notificationId : notification.PrayerTimeId;
          
            // A prayer type with no entry in the list is allowed through; any matching entry whose
            // IsTrue is false suppresses the notification.
            foreach (PrayerNotificationModel item in prayerList)
            {
                if (item.Id == notification.PrayerTypeId)
                {
                    if (!item.IsTrue)
                    {
                        return;
                    }
                }
            }



            // Defaults used when no saved prayer matches this type: the adhan_dubai sound with
            // sound id 5.
            var soundUri = GetSoundUri("adhan_dubai");

            var soundID = "5";

            if (torvano.Helpers.Settings.SelectedPrayerTime != null)
            {
                Prayer prayer = torvano.Helpers.Settings.SelectedPrayerTime.FirstOrDefault(x => x.PrayerTypeId == notification.PrayerTypeId);
                if (prayer != null)
                {
                    // The trimmed SoundId becomes part of the channel id even when it is outside 0
                    // to 5, and such a value keeps the default adhan_dubai sound. Id 0 means
                    // silent, and ids 1 and 2 both map to beep.
                    soundID = prayer.SoundId.Trim();
                    if (prayer.SoundId.Trim() == "0")
                    {
                        soundUri = null;
                    }
                    else if (prayer.SoundId.Trim() == "1")
                    {
                        soundUri = GetSoundUri("beep");
                    }
                    else if (prayer.SoundId.Trim() == "2")
                    {
                        soundUri = GetSoundUri("beep");
                    }
                    else if (prayer.SoundId.Trim() == "3")
                    {
                        soundUri = GetSoundUri("azan");
                    }
                    else if (prayer.SoundId.Trim() == "4")
                    {
                        soundUri = GetSoundUri("adhan_ajman");
                    }
                    else if (prayer.SoundId.Trim() == "5")
                    {
                        soundUri = GetSoundUri("adhan_dubai");
                    }

                }
            }

            // These starting values are overwritten in every branch of the switch below, which
            // builds its own channel id and builder.
            var channelId = string.Format("TORRERIA-Notification-{0}", soundID);
            var name = "TORRERIA-Notification";
            var localNotificationsChannelDescription = "TORRERIA_Description";
            var builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId);

            var prayerTime = string.Empty;
            // Only the first two colon-separated parts are kept, so "10:15:00" becomes "10:15"
            // while "3:05 PM" stays "3:05 PM"; with no colon the whole short time string is used.
            string[] TimeArray = notification.FinalDateTime.ToShortTimeString().Split(":");
            if (TimeArray.Length >= 2)
            {
                prayerTime = TimeArray[0] + ":" + TimeArray[1];
            }
            else
            {
                prayerTime = notification.FinalDateTime.ToShortTimeString();
            }

            switch (notification.PrayerTypeId)
            {
                // Regular prayer types keep the sound and sound id chosen from the saved settings
                // above.
                case 1:
                case 3:
                case 4:
                case 5:
                case 6:

                    channelId = string.Format("TORRERIA-Notification-{0}", soundID);
                    builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId);
                    builder.SetContentTitle(GlobalSettings.HearAdhan);
                    builder.SetContentText(string.Format("{0} {1} {2}", GlobalSettings.ItsTimeForPrayer, notification.PrayerType, prayerTime));
                    builder.SetSmallIcon(Resource.Drawable.icon_menu_white); 
                    builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Ringtone));
                    builder.SetAutoCancel(true);
                    break;
                // Iqamah ignores the saved sound, including a silent 0 setting, and always uses
                // beep on the channel whose id ends in 1.
                case 9://Iqamah
                    soundID = "1";
                    soundUri = GetSoundUri("beep");
                    channelId = string.Format("TORRERIA-Notification-{0}", soundID);
                    builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId);                
                    builder.SetContentTitle(GlobalSettings.HearIqamahAdhan);
                    builder.SetContentText(string.Format("{0} {1} {2}", GlobalSettings.ItsTimeForIqamahPrayer, notification.PrayerType, prayerTime));
                    builder.SetSmallIcon(Resource.Drawable.icon_menu_white);
                    builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Ringtone));
                    builder.SetAutoCancel(true);
                    break;
                // Al Jumuah is handled like Iqamah: beep on channel 1, with text that omits the
                // prayer name.
                case 77: // Al Jumuah
                    soundID = "1";
                    soundUri = GetSoundUri("beep");
                    channelId = string.Format("TORRERIA-Notification-{0}", soundID);
                    builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId);
                    builder.SetContentTitle(GlobalSettings.AlJumuahPrayer);
                    builder.SetContentText(string.Format("{0} {1}", GlobalSettings.AlJumuahTime, prayerTime));
                    builder.SetSmallIcon(Resource.Drawable.icon_menu_white);
                    builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Ringtone));
                    builder.SetAutoCancel(true);
                    break;
                // Any other prayer type gets an empty title, the beep sound and channel 1.
                default:
                    soundUri = GetSoundUri("beep");
                    soundID = "1";
                    channelId = string.Format("TORRERIA-Notification-{0}", "1");
                    builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId);
                    builder.SetContentTitle(string.Empty);
                    builder.SetContentText(string.Format("{0} {1} {2}", GlobalSettings.ItsTimeFor, notification.PrayerType, prayerTime));
                    builder.SetSmallIcon(Resource.Drawable.icon_menu_white);
                    builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Ringtone));
                    builder.SetAutoCancel(true);
                    break;
            }

            // Set priority for Android API 25 and below
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                builder.SetPriority((int)NotificationPriority.Max);
                // On these versions the chosen sound, or none for silent, replaces the default
                // ringtone set in the switch.
                if (soundUri != null)
                {
                    builder.SetSound(soundUri);
                }
                else
                {
                    builder.SetSound(null);
                    builder.SetDefaults(0);
                }

            }

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // The sound id is part of the channel id because Android fixes a channel's sound
                // once the channel exists. Creating it again with the same id only updates the
                // name and description, so each sound needs its own channel. A silent setting gets
                // Low importance, which plays no sound.
                var channelNotification = new NotificationChannel(channelId, string.Format("{0}-{1}", name, soundID), NotificationImportance.Max);

                if (soundUri == null)
                {
                    channelNotification = new NotificationChannel(channelId, string.Format("{0}-{1}", name, soundID), NotificationImportance.Low);
                }


                channelNotification.Description = localNotificationsChannelDescription;
                channelNotification.SetShowBadge(true);
                channelNotification.LockscreenVisibility = NotificationVisibility.Public;
                if (soundUri != null)
                {
                    using (var attributes = new AudioAttributes.Builder())
                    {
                        var built = attributes
                            .SetUsage(AudioUsageKind.Notification)
                            .SetContentType(AudioContentType.Music)
                            .Build();
                        channelNotification.SetSound(soundUri, built);
                    }
                }

                notificationManager.CreateNotificationChannel(channelNotification);
            }

            // On Android 8.0 and later the channel must exist before Notify, which is why it is
            // created just above.
            notificationManager.Notify(notificationId, builder.Build());
        }
        /// <summary>
        /// Parses the XML into a Prayer with DTDs prohibited and no external resolver; malformed or
        /// mismatched XML makes XmlSerializer throw InvalidOperationException, which nothing here
        /// catches.
        /// </summary>
        private Prayer DeserializeNotification(string notificationString)
        {
            var xmlSerializer = new XmlSerializer(typeof(Prayer));
            using (var reader = new StringReader(notificationString))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return (Prayer)xmlSerializer.Deserialize(xmlReader);
            }
        }
        private Android.Net.Uri GetSoundUri(string soundFileName)
        {
            if (string.IsNullOrWhiteSpace(soundFileName))
                return null;

            if (!soundFileName.Contains("://", StringComparison.InvariantCulture))
                soundFileName = "android.resource://" + global::Android.App.Application.Context.PackageName + "/raw/" + soundFileName;

            return Android.Net.Uri.Parse(soundFileName);
        }

    }
}
