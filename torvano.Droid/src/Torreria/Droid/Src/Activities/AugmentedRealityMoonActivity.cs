/*
 * Shows a camera view with a 3D model anchored on a detected surface, or a 2D moon image after a
 * timeout, next to a compass dial and arrows driven by the device heading and a bearing toward
 * fixed coordinates. Once camera permission is granted, setup makes this activity the GL renderer
 * and asks for today's moon data, or reads a cached row when offline. Each resume starts the
 * ARCore session, the sensors, location and a one-second timer. Location fixes set the target
 * bearing, and filtered accelerometer and magnetometer readings give the azimuth that rotates the
 * dial and picks which arrow or image shows. On the GL thread each frame draws the camera
 * background and point cloud, places an anchor at the screen centre on a tracked surface when the
 * azimuth is 90 to 180 degrees and a location is known, then draws the model at tracked anchors;
 * the shared flags is3DDrawed and is2DDrawed decide which of the two displays wins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Hardware;
using Android.Locations;
using static Android.Hardware.SensorManager;
using Android.Opengl;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Google.AR.Core;
using Google.AR.Core.Exceptions;
using Java.Lang;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;
using torvano.Droid;
using System.Timers;

using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Snackbar;
using Matrix = Android.Opengl.Matrix;
using Android.Graphics;
using torvano.Helpers;
using torvano;
using Torreria.Controllers;
using Torreria;
using Torreria.ControllerImpl;
using Torreria.Models.PrayerGraph;
using Torreria.Views;
using FormsEssentials;
using SQLite;
using Android.Preferences;
using Torreria.Models;

using Xamarin.Essentials;
using Application = Android.App.Application;
using Square.Picasso;
using Color = Android.Graphics.Color;
using Bitmap = Android.Graphics.Bitmap;
using Location = Android.Locations.Location;
using Manifest = Android.Manifest;
using Settings = torvano.Helpers.Settings;
using CommonUtils = torvano.Droid.CommonUtils;
using Torreria.Droid.Src.Widgets;

namespace Torreria.Droid.Src.Activities
{
    /// <summary>
    /// The portrait lock keeps the dial, the arrows and the azimuth ranges below tied to one screen
    /// layout.
    /// </summary>
    [Activity(Label = "AugmentedRealityMoonActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AugmentedRealityMoonActivity : Activity, GLSurfaceView.IRenderer, View.IOnTouchListener, ISensorEventListener, ILocationListener, IPrayerGraph
    {
        /// <summary>
        /// Request code for the location permission, matched in OnRequestPermissionsResult; the
        /// camera permission uses the literal 10 instead.
        /// </summary>
        private static readonly int RC_LOCATION_UPDATES_PERMISSION_CHECK = 1100;

        /// <summary>
        /// Built in initcomponent with this activity as its IPrayerGraph, so results come back
        /// through onPrayerGraphSuccess or onPrayerGraphFailure.
        /// </summary>
        private IPrayerGraphController mPrayerGraphController;
       
        /// <summary>
        /// Low-pass filtered accelerometer vector, updated in place by ProcessCompass and kept
        /// between events so each reading only nudges it.
        /// </summary>
        private float[] mGravity = new float[3];
        /// <summary>
        /// Low-pass filtered magnetometer vector, kept between events in the same way as mGravity.
        /// </summary>
        private float[] mGeomagnetic = new float[3];
        /// <summary>
        /// Rotation matrix buffer filled by SensorManager.GetRotationMatrix and then read by
        /// GetOrientation; it is reused for every sensor event.
        /// </summary>
        private float[] R = new float[9];
        /// <summary>
        /// Inclination matrix buffer that GetRotationMatrix fills alongside R.
        /// </summary>
        private float[] I = new float[9];
        /// <summary>
        /// Together with kiblahLongitude this gives the target point; BearingTo turns it into the
        /// direction field once a device location is known.
        /// </summary>
        private double kiblahLatitude = 21.422566;
        private double kiblahLongitude = 39.826184;
        private const string TAG = "HELLO-AR";
        /// <summary>
        /// Set once an anchor is created in OnDrawFrame; it stops further placement and stops the
        /// timer and compass paths from switching to the 2D image.
        /// </summary>
        private bool is3DDrawed = false;
        /// <summary>
        /// Set when the 2D path takes over, by the timer or by ProcessCompass; while true,
        /// OnDrawFrame neither places nor draws the 3D model.
        /// </summary>
        private bool is2DDrawed = false;

        private GLSurfaceView mSurfaceView;

        private BackgroundRenderer mBackgroundRenderer = new BackgroundRenderer();
        /// <summary>
        /// Moon rows from the API or the local cache; only the first entry is shown.
        /// </summary>
        private List<MoonData> mMoonList = new List<MoonData>();
       
        private ImageView main_image_dial;
        private ImageView _viewright;
        private ImageView _viewleft;
        private ImageView _img_kiblah;
        /// <summary>
        /// Last azimuth in degrees, used as the start angle of the next dial animation so that each
        /// rotation continues from where the last one ended.
        /// </summary>
        private float currentAzimuth;
        /// <summary>
        /// Last needle angle, used as the start of the next needle rotation in the same way.
        /// </summary>
        private float currentDegreeNeedle;
        /// <summary>
        /// Shared 4x4 buffer that each tracked anchor's pose is written into just before the model
        /// matrix is updated from it.
        /// </summary>
        private static float[] mAnchorMatrix = new float[16];

        

        private ObjectRenderer mVirtualObject = new ObjectRenderer();
        private ObjectRenderer mVirtualObjectShadow = new ObjectRenderer();
        private PlaneRenderer mPlaneRenderer = new PlaneRenderer();
        private PointCloudRenderer mPointCloud = new PointCloudRenderer();
        private float direction;
        private float azimuth;
        private SensorManager mSensorManager;

        // Tap handling and UI.
        private ConcurrentQueue<MotionEvent> mQueuedSingleTaps = new ConcurrentQueue<MotionEvent>();
        /// <summary>
        /// Anchors placed by this activity, oldest first; OnDrawFrame caps it at 16 by detaching
        /// the oldest.
        /// </summary>
        private List<Anchor> mAnchors = new List<Anchor>();
        private float mCubeRotation;
        private Location _currentLocation;
        private float kiblahDirection;
        /// <summary>
        /// Hit-test point in screen pixels, together with y1; OnDrawFrame sets both to the centre
        /// of the surface view on every frame.
        /// </summary>
        private float x1;
        private float y1;
        /// <summary>
        /// Set by the first location fix; 3D placement in OnDrawFrame waits for it, so the bearing
        /// is known before the model is oriented.
        /// </summary>
        private bool isLocationDetected;
        /// <summary>
        /// Seconds of the countdown in milliseconds; it grows by 1000 on each tick and is not
        /// reset, so it keeps counting across resumes.
        /// </summary>
        private int elapsedMillis;
        private System.Timers.Timer timer;
        private LocationManager locationManager;
        /// <summary>
        /// Pairs a plane with a distance value; both are set only in the constructor.
        /// </summary>
        public class SortablePlane
        {
            public float Distance { get; private set; }
            public Plane Plane { get; private set; }
            public SortablePlane(float distance, Plane plane)
            {
                this.Distance = distance;
                this.Plane = plane;
            }
        }
            /// <summary>
            /// Anchor view for the location permission snackbars; it is assigned only in
            /// initcomponent.
            /// </summary>
            private View rootLayout;
        private Session mSession;
        private GestureDetector mGestureDetector;
        /// <summary>
        /// Dismissed and cleared by hideLoadingMessage whenever a plane is tracked or the countdown
        /// ends.
        /// </summary>
        private Snackbar mLoadingMessageSnackbar = null;
        private DisplayRotationHelper mDisplayRotationHelper;

        private TorreriaTextView waxingmoon;
        private TorreriaTextView lightingmoon;
        /// <summary>
        /// Holds the first provider found by InitializeLocationManager, or empty when none matched;
        /// it is only logged.
        /// </summary>
        string _locationProvider;

        /// <summary>
        /// Built lazily by ShowLoader and reused afterwards; DismissLoader hides it without
        /// discarding it.
        /// </summary>
        Dialog mProgresDialog;
       

        /// <summary>
        /// Setup runs only when the camera permission is already granted; otherwise the permission
        /// is requested with code 10 and the activity finishes at once, in both the rationale and
        /// plain branches.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_augmentedreality_moon);

            // initcomponent must run before OnResume, which uses the sensor manager, surface view
            // and rotation helper that it assigns.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) == Permission.Granted)
            {
                this.initcomponent();
            }
            else
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.Camera))
                {
                    Android.Util.Log.Info("error", "Displaying camera permission rationale to provide additional context.");
                    ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.Camera }, 10);
                    this.Finish();
                    return;
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.Camera }, 10);
                    Finish();
                    return;
                }

            }



        }
        
       


        /// <summary>
        /// Handles both the camera request (code 10), whose grant runs initcomponent, and the
        /// location request, whose grant starts location updates; a single granted result is
        /// required in each case.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Code 10 is handled here and not passed to the base class; the location code falls to
            // the base call and then to the check below.
            if(requestCode == 10)
            {
                if (grantResults.Length == 1
           && grantResults[0] == Permission.Granted)
                { 
                    this.initcomponent();
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            
                
           
            // This second check runs for every request code, so code 10 also reaches the else
            // branch and its debug log.
            if (requestCode == RC_LOCATION_UPDATES_PERMISSION_CHECK)
            {

                if (grantResults.Length == 1
                    && grantResults[0] == Permission.Granted)
                {                   
                    InitializeLocationManager();
                }
                else
                {
                    // Permission request was denied.
                    Snackbar.Make(rootLayout, "permission", Snackbar.LengthIndefinite)
                            .SetAction("ok", delegate {
                                
                                // Tapping the action on the denial snackbar ends the activity and
                                // removes its task.
                                FinishAndRemoveTask();
                            })
                            .Show();
                }
            }
            else
            {
                Log.Debug("LocationSample", "Don't know how to handle requestCode " + requestCode);
            }
        }



        /// <summary>
        /// Looks up the views, starts the moon data request, gets the sensor service and rotation
        /// helper, and makes this activity both the touch listener and the GL renderer of the
        /// surface view.
        /// </summary>
        private void initcomponent()
        {
            rootLayout = FindViewById<View>(Resource.Id.main_layout);
            mSurfaceView = FindViewById<GLSurfaceView>(Resource.Id.surfaceview);
            main_image_dial = FindViewById<ImageView>(Resource.Id.main_image_dial);
            _viewright = FindViewById<ImageView>(Resource.Id.view);
            _viewleft = FindViewById<ImageView>(Resource.Id.view_left);
            _img_kiblah = FindViewById<ImageView>(Resource.Id.img_kiblah);
            

            waxingmoon = FindViewById<TorreriaTextView>(Resource.Id.txt_waxingmoon);
            lightingmoon = FindViewById<TorreriaTextView>(Resource.Id.txt_lightingiluminatedpercentage);

            mPrayerGraphController = new PrayerGraphControllerImpl(this);
            // The request starts before the GL surface is set up, so moon data can arrive while
            // the camera is still starting.
            this.callMoonApi();
            this.mSensorManager = (SensorManager)GetSystemService(SensorService);
            mDisplayRotationHelper = new DisplayRotationHelper(this);

            // Set up tap listener.
            mGestureDetector = new GestureDetector(
               this,
               new SimpleTapGestureDetector { SingleTapUpHandler = (arg) => { onSingleTap(arg); return true; }, DownHandler = (arg) => { return true; } });

            // Touches on the surface go to OnTouch, which hands them to the gesture detector;
            // single taps end up in the tap queue.
            mSurfaceView.SetOnTouchListener(this);

            // Set up renderer.
            mSurfaceView.PreserveEGLContextOnPause = (true);
            // Version 2 matches the GLES20 calls used in the renderer callbacks.
            mSurfaceView.SetEGLContextClientVersion(2);
            mSurfaceView.SetEGLConfigChooser(8, 8, 8, 8, 16, 0); // Alpha used for plane blending.
            mSurfaceView.SetRenderer(this);
            // Continuous mode calls OnDrawFrame again and again, which is needed because ARCore
            // updates the camera frame on every call.
            mSurfaceView.RenderMode = Rendermode.Continuously;
        }

        /// <summary>
        /// Builds today's date as month, day and year joined by dashes and passes it to the
        /// request.
        /// </summary>
        private void callMoonApi()
        {
            var today = DateTime.Now.Day;
            var month = DateTime.Now.Month;
            var yearc = DateTime.Now.Year;
            // Month and day are zero-padded to two digits, so month 3 becomes "03"; the year is
            // written as it is.
            var date = string.Format("{0:00}", month) + "-" + string.Format("{0:00}", today) + "-" + yearc;
            callPrayerGraphAPI(date);
        }

        /// <summary>
        /// Online, a request always goes to the controller. Offline, it first reports the
        /// no-internet error, then shows today's cached moon row, and only if there is no such row
        /// it still calls the controller.
        /// </summary>
        private void callPrayerGraphAPI(string date)
        {
            // When this preference reads exactly "0", both the prayer and moon sync flags are
            // reset to "False" before the request.
            string modify = UserPreferenceManager.GetSharedPreferanceData(this, "localModification");
            if (!string.IsNullOrEmpty(modify) && modify.Equals("0"))
            {
                UserPreferenceManager.SetSharedPreferanceData(this, Consts.SharedPrefs.PREF_PRAYER_SYNCH, "False");
                UserPreferenceManager.SetSharedPreferanceData(this, Consts.SharedPrefs.PREF_MOON_SYNCH, "False");
            }
            // The offline path takes the user id from shared preferences, while the online path
            // uses Settings.UserId.
            if (!CommonUtils.isNetworkAvailable(this))
            {
                // Offline, the no-internet error is shown first, then the cached moon row of
                // today is used.
                this.onPrayerGraphFailure(GetString(Resource.String.txt_NoInternet));

                // The cache stores dates as "MM/dd/yyyy" with slashes, so today is formatted with
                // the invariant culture to match, unlike the dashed form sent to the API.
                var arrayModel = DataManager<MoonData>.Instance.GetAll().Where(x => x.MoonGDate == DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToList();
                if (arrayModel != null && arrayModel.Count > 0)
                {
                    mMoonList.Clear();
                    mMoonList.AddRange(arrayModel);
                    waxingmoon.Text = GetString(Resource.String.txt_Waxing) + " " + mMoonList[0].MoonName;
                    lightingmoon.Text = GetString(Resource.String.txt_Lightning) + " " + mMoonList[0].MoonPercentage + "%";
                    Picasso.With(this).Load(CommonUtils.update_moon_image(mMoonList[0].MoonImage)).Into(_img_kiblah);
                }
                else
                {
                    // The loader stays up until onPrayerGraphSuccess or onPrayerGraphFailure
                    // dismisses it.
                    ShowLoader();
                    string userid = UserPreferenceManager.GetSharedPreferanceData(this, Consts.SharedPrefs.PREF_USER_ID);

                    this.mPrayerGraphController.callPrayerGraphAPI(date, CommonUtils.GetDeviceLanguage(this), "1", userid);
                }
                
            }
            else
            {
                ShowLoader();
                mPrayerGraphController.callPrayerGraphAPI(date, CommonUtils.GetDeviceLanguage(this), "1", Settings.UserId);
            }


        }

        /// <summary>
        /// Builds the full-screen loading dialog on first use and shows it only if it is not
        /// already showing, so repeated calls do not stack dialogs.
        /// </summary>
        public void ShowLoader()
        {
            if (mProgresDialog == null)
            {
                mProgresDialog = new Dialog(this, Resource.Style.full_screen_dialog);
                mProgresDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                mProgresDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                View view = LayoutInflater.FromContext(this).Inflate(Resource.Layout.custom_loading_view, null);
                mProgresDialog.SetContentView(view);
                mProgresDialog.SetCancelable(false);
                mProgresDialog.SetCanceledOnTouchOutside(false);
                var pgsBar = (ProgressBar)view.FindViewById(Resource.Id.progressBar1);
                // LightingColorFilter multiplies by white and then adds white, which turns every
                // channel of the spinner to 255, that is, white.
                pgsBar.IndeterminateDrawable.SetColorFilter(new LightingColorFilter(0xFFFFFF, 0xFFFFFF));
            }
            // Checking IsShowing stops a second Show when a request starts while the dialog is
            // already visible.
            if (!mProgresDialog.IsShowing)
            {
                mProgresDialog.Show();
            }
        }
        /// <summary>
        /// Everything here is skipped without the camera permission. The order is timer, session
        /// creation and support check, session and surface resume, sensor listeners, then location.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // The camera permission is checked again here because a resume can happen after the
            // permission was revoked.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) == Permission.Granted)
            {
                // Each resume starts a new one-second timer (OnPause stops the last one). After ten
                // ticks the 2D fallback can take over from the 3D model.
                this.CountDown();
                // The message stays null when the session is created or already exists; any caught
                // exception sets a text, and the method returns after showing it.
                string message = null;
                try
                {
                    // The session made on the first resume is resumed again later, so it keeps
                    // the camera texture name that OnSurfaceCreated gave it.
                    if (mSession == null)
                    {
                        mSession = new Session(this);
                    }
                }
                catch (UnavailableArcoreNotInstalledException)
                {
                    message = "This device does not support AR";
                }
                catch (UnavailableApkTooOldException)
                {
                    message = "Please update ARCore";
                }
                catch (UnavailableSdkTooOldException)
                {
                    message = "Please update this app";
                }
                catch (Java.Lang.Exception)
                {
                    message = "Please open your camera permission";
                }

                // With a message set, nothing below runs, so the sensors and location are not
                // started for this resume.
                if (message != null)
                {
                    Toast.MakeText(this, message, ToastLength.Long).Show();
                    return;
                }

                // Create default config and check if supported.
                Config config = new Config(mSession);
                // An unsupported default configuration ends the activity.
                if (!mSession.IsSupported(config))
                {
                    Toast.MakeText(this, "This device does not support AR", ToastLength.Long).Show();
                    Finish();
                    return;
                }



            

           
                // The session is resumed before the surface, so frames requested by the renderer
                // have a running session.
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) == Permission.Granted)
                {
                    if (mSession != null)
                    {
                        showLoadingMessage();
                        mSession.Resume();
                    }
                    mSurfaceView.OnResume();
                    mDisplayRotationHelper.OnResume();
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.Camera }, 0);
                }
                // Both sensors report to OnSensorChanged at game rate; ProcessCompass needs
                // readings from both to build a rotation matrix.
                mSensorManager.RegisterListener(this, mSensorManager.GetDefaultSensor(SensorType.MagneticField), SensorDelay.Game);
                mSensorManager.RegisterListener(this, mSensorManager.GetDefaultSensor(SensorType.Accelerometer), SensorDelay.Game);

                // The location manager is fetched on every resume because
                // GetLastLocationFromDevice and OnPause use it.
                locationManager = (LocationManager)GetSystemService(LocationService);

                // With fine location granted, a cached fix is tried first; otherwise the request
                // goes out with RC_LOCATION_UPDATES_PERMISSION_CHECK, and its result is handled in
                // OnRequestPermissionsResult.
                if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted)
                {
                    Console.WriteLine("Permission Granted");
                    GetLastLocationFromDevice();
                }
                else
                {
                    Console.WriteLine("Permission NOT Granted");
                    RequestLocationPermission(RC_LOCATION_UPDATES_PERMISSION_CHECK);
                }

            }
        }

        /// <summary>
        /// When the system says a rationale should be shown, the request waits until the user taps
        /// the snackbar action; otherwise it is sent at once.
        /// </summary>
        void RequestLocationPermission(int requestCode)
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.AccessFineLocation))
            {
                Snackbar.Make(rootLayout, "permission", Snackbar.LengthIndefinite)
                        .SetAction("ok", delegate {
                            ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.AccessFineLocation }, requestCode);
                        })
                        .Show();
            }
            else
            {
                ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.AccessFineLocation }, requestCode);
            }
        }

        /// <summary>
        /// Mirrors OnResume: it stops the sensors, the timer, location updates, the rotation
        /// helper, the surface and the session. Without the camera permission it asks for it again
        /// with code 10 instead.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // The timer is stopped but not discarded; OnResume replaces it with a new one.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) == Permission.Granted)
            {
                mSensorManager.UnregisterListener(this);
                timer?.Stop();
                // Any exception from removing location updates is ignored, so pausing goes on to
                // stop the surface and session.
                try
                {
                    locationManager.RemoveUpdates(this);
                }
                catch (System.Exception)
                {

                }
                mDisplayRotationHelper.OnPause();
                if (mSurfaceView != null)
                {
                    mSurfaceView.OnPause();
                }
                if (mSession != null)
                {
                    mSession.Pause();
                }
            }
            else
            {
                // Both branches send the same request; the rationale check only decides which
                // branch runs.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.Camera))

                {
                    ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.Camera }, 10);
                    return;
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.Camera }, 10);
                    return;
                }
            }



        }

        /// <summary>
        /// The keep-screen-on flag is added whenever the window gains focus and is not cleared by
        /// this code.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            if (hasFocus)
            {
                Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
        }

        /// <summary>
        /// Picks the first enabled provider with medium accuracy for logging, then asks the GPS
        /// provider for updates with zero minimum time and distance, so every fix reaches
        /// OnLocationChanged.
        /// </summary>
        void InitializeLocationManager()
        {
            Criteria locationCriteria = new Criteria();
            locationCriteria.Accuracy = Accuracy.Medium;

            // The true argument limits the list to providers that are enabled.
            IList<string> acceptableLocationProviders = locationManager.GetProviders(locationCriteria, true);

            if (acceptableLocationProviders.Any())
            {
                _locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                _locationProvider = string.Empty;
            }

            Log.Debug(TAG, "Using " + _locationProvider + ".");
           

            // Updates come from the GPS provider whatever _locationProvider holds.
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            Log.Debug(TAG, "RequestLocationUpdates DONE ");
        }

        /// <summary>
        /// Runs on the UI thread from the gesture detector; OnDrawFrame takes at most one queued
        /// tap per frame on the GL thread, which is why the queue is concurrent.
        /// </summary>
        private void onSingleTap(MotionEvent e)
        {
            // Queue tap if there is space. Tap is lost if queue is full.
            const int MAX_TAP_COUNT = 16;
            if (mQueuedSingleTaps.Count < MAX_TAP_COUNT) mQueuedSingleTaps.Enqueue(e);
        }

        /// <summary>
        /// Uses a cached fix when one exists to set the bearing straight away; otherwise it starts
        /// live updates and waits for OnLocationChanged.
        /// </summary>
        private void GetLastLocationFromDevice()
        {
            Criteria locationCriteria = new Criteria();
            locationCriteria.PowerRequirement = Power.Medium;

            // Medium power criteria, and only enabled providers are considered.
            string locationProvider = locationManager.GetBestProvider(locationCriteria, true);
           
            // With every provider switched off there is no best provider and so no cached fix.
            Location location = locationProvider == null ? null : locationManager.GetLastKnownLocation(locationProvider);

            // A null fix means no provider had one cached, so updates are requested and the
            // bearing is set later.
            if (location == null)
            {
                StartRequestingLocationUpdates();
            }
            else
            {
                _currentLocation = location;
                Location kiblahLocation = new Location("");
                kiblahLocation.Latitude = kiblahLatitude;
                kiblahLocation.Longitude = kiblahLongitude;

                // BearingTo gives the initial bearing in degrees east of true north, from -180 to
                // 180; ProcessCompass subtracts the azimuth from it.
                direction = location.BearingTo(kiblahLocation);

                Log.Debug(TAG, "Current location = " + location + ".");
                Log.Debug(TAG, "Kiblah direction = " + direction + ".");
                isLocationDetected = true;
            }

        }

        /// <summary>
        /// Asks the GPS provider for updates with no minimum time and a one-metre minimum distance.
        /// </summary>
        void StartRequestingLocationUpdates()
        {
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 1, this);
        }


        // GL
        public void OnSurfaceCreated(IGL10 gl, EGLConfig config)
        {
            // Dark grey clear colour, seen only where the camera background does not cover the
            // view.
            GLES20.GlClearColor(0.1f, 0.1f, 0.1f, 1.0f);
            // Create the texture and pass it to ARCore session to be filled during update().
            mBackgroundRenderer.CreateOnGlThread(this);
            // The session may still be null when the surface is created first; the background
            // texture is then not handed to it here.
            if (mSession != null)
            {
               mSession.SetCameraTextureName(mBackgroundRenderer.TextureId);
               
            }
            
            
               
               
                

            // Prepare the other rendering objects.
            try
            {
               
                    // A failed load of the model or its texture is only logged, and rendering goes
                    // on without it.
                    mVirtualObject.CreateOnGlThread(this, "iconekebla.obj", "kebla.jpg");
                    mVirtualObject.setMaterialProperties(0.0f, 3.5f, 1.0f, 6.0f);

          
            }
            catch (Java.IO.IOException e)
            {
                Log.Error(TAG, "Failed to read obj file " + e.Message);
            }
            // The plane texture is loaded the same way, with a logged error if it is missing.
            try
            {
                mPlaneRenderer.CreateOnGlThread(this, "trigrid.png");
            }
            catch (Java.IO.IOException e)
            {
                Log.Error(TAG, "Failed to read plane texture " + e.Message);
            }
            // All renderers must be created on the GL thread, which is why this happens here and
            // not in initcomponent.
            mPointCloud.CreateOnGlThread(this);
        }


        /// <summary>
        /// Passes the new size to the rotation helper so the session's display geometry is updated
        /// on the next frame, and makes the GL viewport cover the whole surface.
        /// </summary>
        public void OnSurfaceChanged(IGL10 gl, int width, int height)
        {
            mDisplayRotationHelper.OnSurfaceChanged(width, height);
            GLES20.GlViewport(0, 0, width, height);
        }

        /// <summary>
        /// Runs on the GL thread for every frame. It updates the session, draws the camera image
        /// and point cloud, then places or draws the 3D model depending on the two display flags.
        /// </summary>
        public void OnDrawFrame(IGL10 gl)
        {
            GLES20.GlClear(GLES20.GlColorBufferBit | GLES20.GlDepthBufferBit);
            // Before OnResume has created a session, each frame is only cleared.
            if (mSession == null)
            {
                return;
            }
            // Applies any pending display rotation or size change to the session before Update.
            mDisplayRotationHelper.UpdateSessionIfNeeded(mSession);

            try
            {
                // Update fills the camera texture set in OnSurfaceCreated and returns the latest
                // frame.
                Frame frame = mSession.Update();
                Google.AR.Core.Camera camera = frame.Camera;
                MotionEvent tap;
                // One tap is taken off the queue per frame, if any is queued.
                mQueuedSingleTaps.TryDequeue(out tap);
                mBackgroundRenderer.Draw(frame);

                // The background is drawn before this check, so the camera image still shows while
                // tracking is paused.
                if (camera.TrackingState == TrackingState.Paused)
                {
                    return;
                }

                float[] projmtx = new float[16];
                // ARCore uses metres, so this clips anything nearer than 0.1 m or farther than 100
                // m.
                camera.GetProjectionMatrix(projmtx, 0, 0.1f, 100.0f);

                float[] viewmtx = new float[16];
                camera.GetViewMatrix(viewmtx, 0);

                // Per-frame pixel intensity estimate, passed to the model shader to match the
                // scene lighting.
                float lightIntensity = frame.LightEstimate.PixelIntensity;

                // The point cloud is released right after drawing so it is not held across frames.
                var pointCloud = frame.AcquirePointCloud();
                mPointCloud.Update(pointCloud);
                mPointCloud.Draw(camera.DisplayOrientedPose, viewmtx, projmtx);
                pointCloud.Release();

                // planeTransformation holds the camera pose as a matrix, and groundTransformation
                // starts as a fresh 16-float array; both go into projviewmtx and combined below.
                float[] planeTransformation = new float[16];
                camera.DisplayOrientedPose.ToMatrix(planeTransformation, 0);

                // Get all planes
                List<Plane> allPlanes = new List<Plane>();
                // The trackables are copied into a list first, so the loop below works on a fixed
                // set of planes for this frame.
                foreach (Plane plane in mSession.GetAllTrackables(Java.Lang.Class.FromType(typeof(Plane))))
                {
                    allPlanes.Add(plane);
                }

                // Neither combined nor projviewmtx is read later in this method.
                float[] groundTransformation = new float[16];
                float[] projviewmtx = new float[16];
                float[] combined = new float[16];
                Matrix.MultiplyMM(projviewmtx, 0, planeTransformation, 0, groundTransformation, 0);
                Matrix.MultiplyMM(combined, 0, projmtx, 0, projviewmtx, 0);
               
                // The hit-test point is the middle of the view, in screen pixels.
                x1 = mSurfaceView.Width / 2f;
                y1 = mSurfaceView.Height / 2f;
                // Check for object placement
                foreach (Plane plane in allPlanes)
                {
                    // The first tracked plane hides the loading snackbar; planes that are not
                    // tracked skip placement but still reach the drawing step below.
                    if (plane.TrackingState == TrackingState.Tracking)
                    {
                        this.hideLoadingMessage();


                        // Placement happens only while neither display is chosen; after an anchor
                        // or the 2D image, this whole block is skipped.
                        if (!is3DDrawed && !is2DDrawed)
                        {

                            // The hit test always uses the screen centre, not the queued tap
                            // position.
                            foreach (HitResult hit in frame.HitTest(x1, y1))
                            {
                                var trackable = hit.Trackable;

                                // An anchor is placed only while the heading is between 90 and 180
                                // degrees inclusive and a location fix exists; for example an
                                // azimuth of 120 passes and 200 does not.
                                if (azimuth >= 90 && azimuth <= 180 && isLocationDetected)
                                {
                                    if ((trackable is Plane
                                            && ((Plane)trackable).IsPoseInPolygon(hit.HitPose))
                                        || (trackable is Google.AR.Core.Point
                                            && ((Google.AR.Core.Point)trackable).GetOrientationMode()
                                                == Google.AR.Core.Point.OrientationMode.EstimatedSurfaceNormal))
                                    {
                                        // Hits are sorted by depth. Consider only closest hit on a plane or oriented point.
                                        // Cap the number of objects created. This avoids overloading both the
                                        // rendering system and ARCore.
                                        if (mAnchors.Count >= 16)
                                        {
                                            // At 16 anchors the oldest is detached before a new
                                            // one is added, so the count never goes above 16.
                                            mAnchors[0].Detach();
                                            mAnchors.RemoveAt(0);
                                        }

                                        // Adding an Anchor tells ARCore that it should track this position in
                                        // space. This anchor is created on the Plane to place the 3D model
                                        // in the correct position relative both to the world and to the plane.
                                        mAnchors.Add(hit.CreateAnchor());
                                        // Returning here skips drawing for this frame; the model
                                        // first appears on the next frame.
                                        is3DDrawed = true;
                                        return;

                                    }


                                }

                            }
                            // Ends the plane loop after the first tracked plane when no anchor was
                            // placed, so drawing is skipped for that frame too.
                            break;
                        }
                    }


                    // Scales the loaded model to a tenth of its size when it is placed at the
                    // anchor.
                    float scaleFactor = 0.1f;
                   
                    
                    // Reached inside the plane loop, so anchors are drawn for each plane visited
                    // in this frame, and not at all once the 2D image has taken over.
                    if (!is2DDrawed)
                    {
                        

                        foreach (var anchor in mAnchors)
                        {
                            // Anchors that ARCore is not currently tracking are skipped for this
                            // frame but kept in the list.
                            if (anchor.TrackingState != TrackingState.Tracking)
                            {
                                continue;
                            }
                            // Get the current pose of an Anchor in world space. The Anchor pose is updated
                            // during calls to session.update() as ARCore refines its estimate of the world.
                            anchor.Pose.ToMatrix(mAnchorMatrix, 0);
                            // Update the model matrix.
                            mVirtualObject.updateModelMatrix(mAnchorMatrix, scaleFactor, -kiblahDirection);
                            // The model is rotated by the negative of kiblahDirection, which
                            // ProcessCompass refreshes on each sensor event.
                            mVirtualObject.Draw(viewmtx, projmtx, lightIntensity);
                        }
                        
                    }


                }


            }
            catch (System.Exception ex)
            {
                // Exceptions are logged instead of thrown so that one bad frame does not end the
                // render thread.
                Android.Util.Log.Error(TAG, "Exception on the OpenGL thread", ex);
            }
        }


        /// <summary>
        /// Starts a one-second repeating timer. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, so OnTimedEvent must move UI work to the UI thread.
        /// </summary>
        private void CountDown()
        {
            timer = new System.Timers.Timer();
            // With 1000 ms ticks, elapsedMillis reaches 10000 after ten ticks; OnTimedEvent and
            // ProcessCompass both compare against that value.
            timer.Interval = 1000;
            timer.Elapsed += OnTimedEvent;
            timer.Enabled = true;
        }

        /// <summary>
        /// Adds a second per tick. At ten seconds it disposes the timer, hides the loading snackbar
        /// and shows the 2D image unless an anchor was placed.
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            elapsedMillis += 1000;
            Android.Util.Log.Error("OnTimedEvent", " Second N° " + (elapsedMillis/1000));
            // The same 10000 threshold lets ProcessCompass switch the 2D image on or off after the
            // countdown ends.
            if (elapsedMillis >= 10000)
            {
                timer.Dispose();
                timer = null;
                Android.Util.Log.Error("OnTimedEvent", " End Timer ");
                this.hideLoadingMessage();
                // When a 3D anchor exists, the timer ends without touching the image.
                if (!is3DDrawed)
                {
                    RunOnUiThread(ShowMoonImage);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through RunOnUiThread; it shows the moon image and marks the 2D
        /// display as chosen, which stops 3D placement and drawing.
        /// </summary>
        private void ShowMoonImage()
        {
            _img_kiblah.Visibility = ViewStates.Visible;
            _img_kiblah.Invalidate();
            is2DDrawed = true;
        }

        private void showLoadingMessage()
        {
            RunOnUiThread(() =>
            {
                return;
            });
        }

        /// <summary>
        /// Posted to the UI thread because it is called from the GL thread and the timer thread; it
        /// dismisses any snackbar and clears the reference.
        /// </summary>
        private void hideLoadingMessage()
        {
            RunOnUiThread(() =>
            {
                if (mLoadingMessageSnackbar != null)
                {
                    mLoadingMessageSnackbar.Dismiss();
                }
                mLoadingMessageSnackbar = null;
                return;
            });
        }

        /// <summary>
        /// The result of the gesture detector is returned as the touch result, which decides
        /// whether the view keeps getting the rest of the gesture.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return mGestureDetector.OnTouchEvent(e);
        }



        public void OnAccuracyChanged(Android.Hardware.Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {

        }

        /// <summary>
        /// Readings are ignored until a location is known, because the needle angle depends on the
        /// bearing set from that location.
        /// </summary>
        public void OnSensorChanged(SensorEvent e)
        {
            if (_currentLocation != null)
            {
                this.ProcessCompass(e);
            }
        }
        // Compute the three orientation angles based on the most recent readings from
        // the device's accelerometer and magnetometer.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void ProcessCompass(SensorEvent e)
        {
            // alpha is calculated as t / (t + dT)
            // with t, low-pass filter's time-constant
            // and dT, event delivery rate
            float alpha = 0.97f;
            // With alpha 0.97 each reading moves the filtered value three percent of the way: from
            // 0 toward a reading of 9.8 the first step gives 0.294.
            if (e.Sensor.Type == SensorType.Accelerometer)
            {
                // a low-pass filter
                mGravity[0] = alpha * mGravity[0] + (1 - alpha) * e.Values[0];
                mGravity[1] = alpha * mGravity[1] + (1 - alpha) * e.Values[1];
                mGravity[2] = alpha * mGravity[2] + (1 - alpha) * e.Values[2];

               
            }
            // The magnetometer readings use the same filter, and an event updates only the vector
            // for its own sensor type.
            if (e.Sensor.Type == SensorType.MagneticField)
            {
                // a low-pass filter
                mGeomagnetic[0] = alpha * mGeomagnetic[0] + (1 - alpha) * e.Values[0];
                mGeomagnetic[1] = alpha * mGeomagnetic[1] + (1 - alpha) * e.Values[1];
                mGeomagnetic[2] = alpha * mGeomagnetic[2] + (1 - alpha) * e.Values[2];

                
            }

            // GetRotationMatrix returns false when the filtered vectors cannot give a matrix, and
            // then this event changes neither the azimuth nor the views.
            if (SensorManager.GetRotationMatrix(R, I, mGravity, mGeomagnetic))
            {
                float[] orientation = new float[3];
                SensorManager.GetOrientation(R, orientation);
                // GetOrientation gives the azimuth in radians from -pi to pi, and this converts it
                // to degrees.
                azimuth = (float)(orientation[0] * (180.0 / System.Math.PI));
                // Moves the angle into 0 to 360, so -90 becomes 270 and 45 stays 45.
                azimuth = (azimuth + 360) % 360;
                // The dial turns from the negative of the previous azimuth to the negative of the
                // new one, about its centre, so it counter-rotates and keeps north in place.
                Animation an = new RotateAnimation(-currentAzimuth, -azimuth,
                Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf,
                    0.5f);

                currentAzimuth = azimuth;

                an.Duration = 500;
                an.RepeatCount = 0;
                an.FillAfter = true;

                
                main_image_dial.StartAnimation(an);
                // Needle angle relative to the phone: a bearing of 60 and an azimuth of 300 give
                // -240.
                kiblahDirection = direction - azimuth;
                // The needle animation is built here with FillAfter so it would keep its end
                // angle.
                RotateAnimation ra = new RotateAnimation(
                currentDegreeNeedle,
                kiblahDirection,
                Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf,
                    0.5f
                    );

                currentDegreeNeedle = kiblahDirection;

                ra.Duration = 500;
                ra.RepeatCount = 0;
                ra.FillAfter = true;
                // From 45 to 250 degrees both arrows are hidden; after the countdown without an
                // anchor, the moon image is shown and the 2D display is chosen.
                if(azimuth >= 45 && azimuth <=250)
                {
                    _viewright.Visibility = ViewStates.Invisible;
                    _viewright.Invalidate();//Hide Arrow
                    _viewleft.Visibility = ViewStates.Invisible;
                    _viewleft.Invalidate();//Hide Arrow left
                    // The return here skips nothing, since the other branches are else-if arms.
                    if (elapsedMillis >= 10000 && !is3DDrawed)
                    {
                        _img_kiblah.Visibility = ViewStates.Visible;
                        _img_kiblah.Invalidate();
                        is2DDrawed = true;
                        return;
                    }
                }else if (azimuth < 45)
                {
                    // Below 45 degrees only the left arrow is shown; after the countdown without
                    // an anchor, the moon image is hidden but is2DDrawed is still set.
                    _viewright.Visibility = ViewStates.Invisible;
                    _viewright.Invalidate();//Hide Arrow
                    _viewleft.Visibility = ViewStates.Invisible;
                    _viewleft.Invalidate();//Hide ArrowLeft
                    _viewleft.ClearAnimation();
                    _viewleft.Visibility = ViewStates.Visible;
                    _viewleft.Invalidate();
                    // Setting is2DDrawed here still stops 3D placement even though the image is
                    // hidden.
                    if (elapsedMillis >= 10000 && !is3DDrawed)
                    {
                        _img_kiblah.ClearAnimation();
                      _img_kiblah.Visibility = ViewStates.Invisible;
                       _img_kiblah.Invalidate();
                        is2DDrawed = true;
                        return;

                    }
                }else if (azimuth > 250)
                {
                    // Above 250 degrees only the right arrow is shown, for example at 300; the
                    // image handling matches the left-arrow case.
                    _viewright.ClearAnimation();
                    _viewright.Visibility = ViewStates.Visible;
                    _viewright.Invalidate();//Show Arrow
                    _viewleft.Visibility = ViewStates.Invisible;//Hide ArrowLeft
                    _viewleft.Invalidate();
                    // As in the left-arrow case, the image is hidden and the 2D flag is set after
                    // the countdown.
                    if (elapsedMillis >= 10000 && !is3DDrawed) {
                        _img_kiblah.ClearAnimation();
                        _img_kiblah.Visibility = ViewStates.Invisible;
                        _img_kiblah.Invalidate();
                        is2DDrawed = true;
                        return;
                    }
                }else if (elapsedMillis >= 10000 && !is3DDrawed)
                {
                    _img_kiblah.ClearAnimation();
                    _img_kiblah.Visibility = ViewStates.Invisible;
                    _img_kiblah.Invalidate();
                    is2DDrawed = true;
                }
                


            }

            
        }

        /// <summary>
        /// Each new fix replaces the bearing used by ProcessCompass and allows 3D placement in
        /// OnDrawFrame.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            _currentLocation = location;
            Location kiblahLocation = new Location("");
            kiblahLocation.Latitude = kiblahLatitude;
            kiblahLocation.Longitude = kiblahLongitude;

            // Same bearing calculation as GetLastLocationFromDevice.
            direction = location.BearingTo(kiblahLocation);

            Log.Debug(TAG, "current location = " + location + ".");
            isLocationDetected = true;
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {

        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        #region IPrayerGraph implementations
       
        /// <summary>
        /// Runs its work on the UI thread; it always dismisses the loader, then fills the name,
        /// percentage and image from the first moon row when rows came back.
        /// </summary>
        public void onPrayerGraphSuccess(PrayerGraphModel prayerGraph)
        {
            RunOnUiThread(() => {
                this.DismissLoader();
                // When the response has no moon rows, the views keep any values set earlier, for
                // example from the offline cache.
                if (prayerGraph.MoonData != null && prayerGraph.MoonData.Count > 0)
                {
                    mMoonList.Clear();
                    mMoonList.AddRange(prayerGraph.MoonData);
                    waxingmoon.Text = GetString(Resource.String.txt_Waxing) + " " + mMoonList[0].MoonName;
                    lightingmoon.Text = GetString(Resource.String.txt_Lightning) + " " + mMoonList[0].MoonPercentage + "%";
                    Picasso.With(this).Load(CommonUtils.update_moon_image(mMoonList[0].MoonImage)).Into(_img_kiblah);

                }
            });
        }

        /// <summary>
        /// Dismisses the loader and shows the message in a short snackbar on the UI thread.
        /// </summary>
        public void onPrayerGraphFailure(string message)
        {
            RunOnUiThread(() => {
                this.DismissLoader();
                ShowError(message);
            });
        }

        #endregion

        /// <summary>
        /// Returns at once when ShowLoader never built the dialog; the dialog is kept for reuse.
        /// </summary>
        public void DismissLoader()
        {
            if (mProgresDialog == null)
            {
                return;
            }
            if (mProgresDialog.IsShowing)
            {
                mProgresDialog.Dismiss();
            }
        }

        /// <summary>
        /// A null message is ignored; otherwise a short snackbar appears on the activity's content
        /// root.
        /// </summary>
        public void ShowError(string message)
        {
            if (message == null)
            {
                return;
            }
            Snackbar.Make(FindViewById(Android.Resource.Id.Content), message, Snackbar.LengthShort).Show();
        }
    }
}
