using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Widget;
using FormsEssentials;
using Torreria.Host;
using Torreria.Models.Home;
using torvano.DependencyServices;
using torvano.Droid;
using torvano.Helpers;
using torvano.Models;
using Xamarin.Forms;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>The Android layer's jobs, driven as the host does, from Home with a saved city: prayer alarms, the widget, AR qibla and AR moon.</summary>
    [Collection("Forms app")]
    public class AndroidLayerJobsTests : IDisposable
    {
        static AlarmManager Alarms => (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
        static NotificationManager Notifications => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>The next test finds the device clock at real time and no alarm of these.</summary>
        public void Dispose()
        {
            foreach (var a in Alarms.Alarms) Alarms.Cancel(a.Operation);
            SystemClock.Reset();
        }

        static Prayer PrayerOf(AlarmManager.Alarm alarm) =>
            (Prayer)new System.Xml.Serialization.XmlSerializer(typeof(Prayer)).Deserialize(new System.IO.StringReader(alarm.Operation.Intent.GetStringExtra("LocalNotification")));

        [Fact]
        public void PrayerAlarmsPostTheNotificationWithTheChosenSoundUnlessSwitchedOff()
        {
            var phone = TestDevice.StartAtHome();
            var alarms = Alarms.Alarms.Where(a => a.Type == AlarmType.RtcWakeup).ToList();
            var prayers = alarms.Select(PrayerOf).ToList();
            // One exact alarm per prayer to come, at its minute (the device clock may be ahead of the app's from earlier tests).
            var rows = DataManager<Prayer>.Instance.GetAll().Where(p => p.PrayerTimeDate > SystemClock.Now).ToList();
            Assert.All(rows, r => Assert.Single(prayers, p => p.PGDate == r.PGDate && p.PrayerTypeId == r.PrayerTypeId));
            Assert.All(alarms, a => Assert.Equal(0, a.TriggerAtMillis % 60000));

            // Dhuhr rings with the azan (sound 3), Fajr's iqamah ten minutes after it; Asr is switched off after its alarm was set.
            Settings.SelectedPrayerTime = new List<Prayer> { new Prayer { PrayerTypeId = 3, PrayerType = "Dhuhr", SoundId = "3" },
                new Prayer { PrayerTypeId = 1, PrayerType = "Fajr", SoundId = "5", IsIkamaEnable = true, IkamaMinAfterPrayer = 10 } };
            torvano.Helpers.CommonUtils.LocalNotification();
            Settings.PrayerNotificationModelList = Settings.PrayerNotificationModelList.Select(x => new PrayerNotificationModel { Id = x.Id, NameEn = x.NameEn, NameAr = x.NameAr, IsTrue = x.Id != 4 }).ToList();
            var tomorrow = SystemClock.Now.Date.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            var maghrib = alarms[prayers.FindIndex(p => p.PGDate == tomorrow && p.PrayerTypeId == 5)];
            int before = Notifications.Posted.Count;
            phone.Advance(TimeSpan.FromMilliseconds(maghrib.TriggerAtMillis - SystemClock.CurrentTimeMillis + 1000));

            var posted = Notifications.Posted.Skip(before).Select(p => p.Notification).ToList();
            Assert.Contains(posted, n => n.Text.Contains(" Maghrib "));
            Assert.Equal(new[] { "TORRERIA-Notification-3" }, posted.Where(n => n.Text.Contains(" Dhuhr ")).Select(n => n.ChannelId).Distinct());
            Assert.EndsWith("/raw/azan", Notifications.GetNotificationChannel("TORRERIA-Notification-3").Sound.ToString());
            Assert.DoesNotContain(posted, n => n.Text.Contains(" Asr "));
            // The iqamah has its own notification id, so the adhan it follows is not replaced.
            var fajr = Notifications.Posted.Skip(before).Where(p => p.Notification.Text.Contains(" Fajr ")).ToList();
            Assert.Contains(fajr, p => p.Notification.Title == GlobalSettings.HearIqamahAdhan);
            Assert.Equal(fajr.Count, fajr.Select(p => p.Id).Distinct().Count());

            // Removing all pending notifications cancels their alarms (Isha's to come) and forgets them.
            Assert.Contains(Alarms.Alarms, a => a.Type == AlarmType.RtcWakeup);
            DependencyService.Get<ILocalNotificationService>().RemoveAllPendingNotification();
            Assert.Empty(Settings.LocalNotificationList);
            Assert.DoesNotContain(Alarms.Alarms, a => a.Type == AlarmType.RtcWakeup);

            // Below Android O a prayer set to silent (sound 0) posts its notification with no sound.
            Settings.SelectedPrayerTime = new List<Prayer> { new Prayer { PrayerTypeId = 5, PrayerType = "Maghrib", SoundId = "0" } };
            Build.VERSION.SdkInt = BuildVersionCodes.N;
            try
            {
                DependencyService.Get<ILocalNotificationService>().LocalNotification(new Prayer { PrayerTimeId = 7002, PrayerTypeId = 5, PrayerType = "Maghrib", FinalDateTime = DateTime.Now });
                phone.Advance(TimeSpan.FromDays(1));
                Assert.Null(Notifications.Posted.Last(p => p.Id == 7002).Notification.Sound);
            }
            finally
            {
                Build.VERSION.SdkInt = BuildVersionCodes.Tiramisu;
            }
        }

        [Fact]
        public void AnAlarmMoreThanTenMinutesLatePostsNothing()
        {
            var phone = TestDevice.StartAtHome();
            foreach (var a in Alarms.Alarms) Alarms.Cancel(a.Operation);
            // A time already passed is set for the next day, and when it rings the prayer is a day old.
            var past = DateTime.Now.AddMinutes(-15);
            DependencyService.Get<ILocalNotificationService>().LocalNotification(new Prayer
            {
                PrayerTimeId = 7001, PrayerTypeId = 5, PrayerType = "Maghrib", PGDate = past.ToString("MM/dd/yyyy"), PrayerTime = past.ToString("HH:mm"), FinalDateTime = past
            });
            Assert.Single(Alarms.Alarms);
            int before = Notifications.Posted.Count;
            phone.Advance(TimeSpan.FromDays(1));
            Assert.Empty(Alarms.Alarms);
            Assert.Equal(before, Notifications.Posted.Count);
        }

        [Fact]
        public void WidgetShowsTheStoredPrayersEachInItsRowAndOpensTheApp()
        {
            var phone = TestDevice.StartAtHome();
            var rows = DataManager<Prayer>.Instance.GetAll();
            var today = rows.Where(p => p.PGDate == DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToList();
            // After Isha the widget shows tomorrow.
            var day = DateTime.Now > today.First(p => p.PrayerTypeId == 6).PrayerTimeDate ? DateTime.Now.Date.AddDays(1) : DateTime.Now.Date;
            var shown = rows.Where(p => p.PGDate == day.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToDictionary(p => p.PrayerTypeId, p => p.PrayerTime);

            var text = phone.Widget();
            Assert.Contains("txtFajrPrayerName: Fajr |", text);
            Assert.Contains("txtSunrisePrayerName: Sunrise |", text);
            Assert.Contains("txtZohrPrayerName: Dhuhr |", text);
            Assert.Contains("txtFajrPrayerTime: " + shown[1] + " |", text);
            Assert.Contains("txtSunrisePrayerTime: " + shown[2] + " |", text);
            Assert.Contains("txtZohrPrayerTime: " + shown[3] + " |", text);
            Assert.EndsWith("txtIshaPrayerTime: " + shown[6], text);

            ActivityStack.Reset();
            var views = AppWidgetManager.ViewsOf(typeof(torvano.Droid.AppWidget.AppWidget));
            MainLoop.Post(() => views.Clicks[Resource.Id.txtPrayerViewView].Send());
            phone.Settle();
            Assert.IsType<MainActivity>(ActivityStack.Current);
            Assert.Contains("(HomePage)", phone.Screen());

            // Taking the last widget off stops its wake-up alarm.
            var context = Android.App.Application.Context;
            var provider = typeof(torvano.Droid.AppWidget.AppWidget);
            bool Wakeup(AlarmManager.Alarm a) => a.Operation.Intent.Action == "ae.gov.torreria.PrayerTimings.WIDGET_WAKEUP";
            Assert.Contains(Alarms.Alarms, Wakeup);
            MainLoop.Post(() => { foreach (var id in AppWidgetManager.GetInstance(context).GetAppWidgetIds(new ComponentName(context, Java.Lang.Class.FromType(provider)))) AppWidgetManager.RemoveWidget(context, provider, id); });
            phone.Settle();
            Assert.DoesNotContain(Alarms.Alarms, Wakeup);
        }

        [Fact]
        public void ArQiblaTurnsTheDialToTheHeadingAndPointsToMecca()
        {
            var phone = TestDevice.StartAtHome();
            phone.Gps(25.2048, 55.2708);
            phone.Tap("ic_group");
            phone.Tap("ic_ar");
            var ar = Assert.IsType<Torreria.Droid.Src.Activities.AugmentedrealityQuibla>(ActivityStack.Current);

            // Another screen comes on top and goes: the 2D pointer still waits its ten seconds.
            MainLoop.Post(() => ar.StartActivity(new Intent(ar, typeof(Activity))));
            phone.Settle();
            phone.Back();
            phone.Wait(7);
            Assert.Contains("img_kiblah: (invisible)", phone.Screen());

            // Flat, facing east: the dial turns back 90°, the needle shows Mecca at 258° from Dubai, 192° left of the heading, and the hint says turn left.
            phone.Accelerometer(0, 0, 9.8f);
            phone.Magnetometer(-30, 0, -40);
            var screen = phone.Screen();
            Assert.Contains("imageViewCompass: (rotate -90 -> -90)", screen);
            Assert.Matches(@"imageViewNeedle: \(rotate \S+ -> -191\.\d+\)", screen);
            Assert.Contains("viewyaw: (invisible)\nviewyawleft\n", screen);

            // Facing 300°, past Mecca: the right hint.
            for (int i = 0; i < 3; i++) phone.Magnetometer(26, 15, -40);
            screen = phone.Screen();
            Assert.InRange(float.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"imageViewCompass: \(rotate \S+ -> (\S+)\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), -301, -299);
            Assert.Contains("viewyaw\nviewyawleft: (invisible)\n", screen);

            // In Cairo, facing Mecca at 136°: no hint.
            phone.Back();
            phone.Gps(30.04, 31.24);
            phone.Tap("ic_ar");
            phone.Accelerometer(0, 0, 9.8f);
            phone.Magnetometer(-20.8f, -21.6f, -40);
            Assert.Contains("viewyaw: (invisible)\nviewyawleft: (invisible)\n", phone.Screen());

            // From Honolulu, more than 180° west of Mecca, facing north: the needle shows Mecca at 337°, 23° left of the heading.
            phone.Back();
            phone.Gps(21.3069, -157.8583);
            phone.Tap("ic_ar");
            phone.Accelerometer(0, 0, 9.8f);
            phone.Magnetometer(0, 30, -40);
            Assert.Matches(@"imageViewNeedle: \(rotate \S+ -> -23\.\d+\)", phone.Screen());

            // With location refused, the screen says so and its OK ends the app.
            phone.Back();
            phone.Permission("Location", true);
            try
            {
                phone.Tap("ic_ar");
                Assert.Contains("snackbar: permission [ok]", phone.TakeEvents());
                phone.Tap("ok");
                Assert.Null(ActivityStack.Current);
            }
            finally
            {
                phone.Permission("Location", false);
            }
        }

        [Fact]
        public void ArMoonShowsTodaysMoonOnlineAndOfflineAndFollowsTheSensors()
        {
            var phone = TestDevice.StartAtHome();
            var moon = Settings.MoonData;
            int image = (int)typeof(Resource.Drawable).GetField(moon.MoonImage.Replace(".png", "")).GetValue(null);
            phone.Menu();
            phone.Tap("Moon/" + moon.MoonImage);
            phone.Tap("ic_ar");
            var activity = Assert.IsType<Torreria.Droid.Src.Activities.AugmentedRealityMoonActivity>(ActivityStack.Current);
            var screen = phone.Screen();
            Assert.Contains("txt_waxingmoon: Moon: " + moon.MoonName + "\n", screen);
            Assert.Contains("txt_lightingiluminatedpercentage: Illumination: " + moon.MoonPercentage + "%\n", screen);
            Assert.Equal(image, activity.FindViewById<ImageView>(Resource.Id.img_kiblah).ImageResource);

            phone.Accelerometer(0, 0, 9.8f);
            phone.Magnetometer(-30, 0, -40);
            Assert.Contains("main_image_dial: (rotate -90 -> -90)", phone.Screen());

            // Offline, from the moon data the Moon page stored.
            phone.Back();
            Android.Net.ConnectivityManager.Network = null;
            Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
            try
            {
                phone.Tap("ic_ar");
                activity = Assert.IsType<Torreria.Droid.Src.Activities.AugmentedRealityMoonActivity>(ActivityStack.Current);
                Assert.Contains("snackbar: " + activity.GetString(Resource.String.txt_NoInternet), phone.TakeEvents());
                screen = phone.Screen();
                Assert.Contains("txt_waxingmoon: Moon: " + moon.MoonName + "\n", screen);
                Assert.Contains("txt_lightingiluminatedpercentage: Illumination: " + moon.MoonPercentage + "%\n", screen);
                Assert.Equal(image, activity.FindViewById<ImageView>(Resource.Id.img_kiblah).ImageResource);
            }
            finally
            {
                Android.Net.ConnectivityManager.Network = Android.Net.ConnectivityType.Wifi;
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
            }
        }
    }
}
