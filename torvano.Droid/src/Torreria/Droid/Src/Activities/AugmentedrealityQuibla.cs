/*
 * Shows the bearing to a fixed target point over a live ARCore camera view, with a compass dial, a
 * needle and left and right hint images laid over it. Location fixes set direction, the bearing to
 * the target. Accelerometer and magnetometer events set azimuth, the device heading, and
 * kiblahDirection, the target bearing relative to the heading. The GL thread reads these fields
 * every frame in OnDrawFrame: when the heading is in range and a location is known, a hit test at
 * the view centre anchors a 3D model, which is then drawn turned by the relative bearing. A
 * ten-second timer started in OnResume opens a 2D fallback; if no anchor exists by then,
 * ProcessCompass shows or hides a flat image instead, and is2DDrawed stops the AR anchoring and
 * drawing. Camera and fine-location permissions gate setup, so initcomponent must have run before
 * OnResume and OnPause touch the views and the surface.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Hardware;
using Android.Locations;
using Android.Opengl;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Google.AR.Core;
using Google.AR.Core.Exceptions;
using Google.Android.Material.Snackbar;
using Torreria.Droid.Src;
using torvano.Droid;
using Java.IO;
using Java.Lang;
using Console = System.Console;
using Environment = Android.OS.Environment;
using Plane = Google.AR.Core.Plane;
using Point = Android.Graphics.Point;

namespace Torreria.Droid.Src.Activities
{
    /// <summary>
    /// The activity is its own GL renderer, touch listener, sensor listener and location listener,
    /// so the UI thread, the GL thread and the timer thread all read and write the same instance
    /// fields.
    /// </summary>
    [Activity(Label = "Torreria", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AugmentedrealityQuibla : Activity, GLSurfaceView.IRenderer, View.IOnTouchListener, ISensorEventListener, ILocationListener
    {
        /// <summary>
        /// Smoothed accelerometer vector, starting at zero; ProcessCompass blends each new reading
        /// into it.
        /// </summary>
        float[] mGravity = new float[3];
        /// <summary>
        /// Smoothed magnetometer vector, filled the same way as mGravity; while either vector is
        /// still too small, GetRotationMatrix fails and no heading is produced.
        /// </summary>
        float[] mGeomagnetic = new float[3];
        float[] R = new float[9];
        float[] I = new float[9];
        /// <summary>
        /// Request code for the fine-location request; OnRequestPermissionsResult matches it to
        /// start location updates.
        /// </summary>
        private static readonly int RC_LOCATION_UPDATES_PERMISSION_CHECK = 1100;

        private const string TAG = "HELLO-AR";
        /// <summary>
        /// Set on the GL thread once an anchor is placed; from then on no further hit tests run,
        /// and the timer and ProcessCompass leave the 2D image alone.
        /// </summary>
        private bool is3DDrawed;
        /// <summary>
        /// Set once the 2D image has been shown or hidden after the countdown; OnDrawFrame then
        /// skips both the hit test and the drawing of anchored models.
        /// </summary>
        private bool is2DDrawed;
        /// <summary>
        /// Target coordinates; GetLastLocationFromDevice and OnLocationChanged measure the bearing
        /// from the device to this point.
        /// </summary>
        private double kiblahLatitude = 21.422566;
        private double kiblahLongitude = 39.826184;
        GLSurfaceView mSurfaceView;
        /// <summary>
        /// Pairs a plane with a distance value; both are set once in the constructor and can only
        /// be read afterwards.
        /// </summary>
        public class SortablePlane
        {
            public SortablePlane(float distance, Plane plane)
            {
                Distance = distance;
                Plane = plane;
            }

            public float Distance { get; private set; }
            public Plane Plane { get; private set; }
        }
        /// <summary>
        /// False until the first tilt sample, so that sample seeds lastTime, lastRoll and lastPitch
        /// and gets a zero time step.
        /// </summary>
        bool start;

        ImageView _needle;
        ImageView main_image_dial;
        ImageView _viewright;
        ImageView _viewleft;
        ImageView _img_kiblah;
        ImageView _img_back;
        long SensorSendTime;

        /// <summary>
        /// Previous filtered roll, pitch and timestamp in milliseconds, fed back into
        /// lowPassPointerLevel on the next sample.
        /// </summary>
        double lastRoll;
        double lastPitch;
        double lastTime;
        /// <summary>
        /// End angle of the last dial rotation, used as the start of the next one so the dial turns
        /// on from where it stopped.
        /// </summary>
        float currentAzimuth;
        /// <summary>
        /// End angle of the last needle rotation, holding the last kiblahDirection the needle was
        /// animated to.
        /// </summary>
        float currentDegreeNeedle;
        /// <summary>
        /// Bearing from the current location to the target in degrees east of north, as given by
        /// Location.BearingTo; a negative value means west of north, which selects the hint window
        /// in ProcessCompass.
        /// </summary>
        float direction;
        /// <summary>
        /// Device heading in degrees, from 0 up to but not including 360, written by ProcessCompass
        /// and read on the GL thread to decide whether to anchor.
        /// </summary>
        float azimuth;
        SensorManager mSensorManager;
        Location _currentLocation;
        /// <summary>
        /// Target bearing relative to the heading, direction minus azimuth; it drives the needle
        /// and is the angle passed for the 3D model.
        /// </summary>
        private float kiblahDirection;
        /// <summary>
        /// Hit-test point in surface pixels, set to the view centre every frame.
        /// </summary>
        float x1;
        float y1;
        /// <summary>
        /// Set once a cached location or a live fix has produced direction; anchoring waits for it.
        /// </summary>
        bool isLocationDetected;
        /// <summary>
        /// Milliseconds counted by the timer at 1000 per tick; from 10000 on, ProcessCompass
        /// handles the 2D image.
        /// </summary>
        int elapsedMillis;
        /// <summary>
        /// Countdown created on every resume and stopped on pause; it is disposed and set to null
        /// when it runs out.
        /// </summary>
        System.Timers.Timer timer;

        /// <summary>
        /// Fetched in OnResume; it stays null if OnResume returned early, and the catch around
        /// RemoveUpdates in OnPause absorbs that case.
        /// </summary>
        LocationManager locationManager;

        /// <summary>
        /// Model drawn at each tracked anchor; its GL resources are built in OnSurfaceCreated.
        /// </summary>
        ObjectRenderer mVirtualObject = new ObjectRenderer();
        ObjectRenderer mVirtualObjectShadow = new ObjectRenderer();
        PlaneRenderer mPlaneRenderer = new PlaneRenderer();
        BackgroundRenderer mBackgroundRenderer = new BackgroundRenderer();
        PointCloudRenderer mPointCloud = new PointCloudRenderer();
        View rootLayout;


        // Temporary matrix allocated here to reduce number of allocations for each frame.
        static float[] mAnchorMatrix = new float[16];

        /// <summary>
        /// Created in the first successful OnResume and kept across pauses; while it is null,
        /// OnDrawFrame only clears the screen.
        /// </summary>
        Session mSession;

        GestureDetector mGestureDetector;

        Snackbar mLoadingMessageSnackbar;


        /// <summary>
        /// Tracks display rotation and surface size and passes them to the session before each
        /// update.
        /// </summary>
        DisplayRotationHelper mDisplayRotationHelper;

        /// <summary>
        /// Provider name picked in InitializeLocationManager and written to the log; the update
        /// request there names the GPS provider instead.
        /// </summary>
        private string _locationProvider;

        // Queued Singe taps 
        ConcurrentQueue<MotionEvent> mQueuedSingleTaps = new ConcurrentQueue<MotionEvent>();

        // Plane Attachments 
        List<Anchor> mAnchors = new List<Anchor>();

        /// <summary>
        /// Inflates the layout and runs initcomponent when camera permission is already granted.
        /// Otherwise it requests the permission with code 10 and finishes the activity, with or
        /// without a rationale.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.augmentedreality_quibla_tool);
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) == Permission.Granted)
            {
                initcomponent();
            }
            else
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.Camera))
                {
                    Log.Info("error", "Displaying camera permission rationale to provide additional context.");
                    ActivityCompat.RequestPermissions(this, new string[1] { Android.Manifest.Permission.Camera }, 10);
                    Finish();
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 10);
                    Finish();
                }
            }
        }

        /// <summary>
        /// Code 10 is the camera request, and a single granted result runs initcomponent. Code 1100
        /// starts location updates when granted and shows a closing snackbar when denied. Other
        /// codes are passed to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == 10)
            {
                // Exactly one result is expected because each request asks for one permission; an
                // empty array, as Android delivers for a cancelled dialog, counts as not granted.
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    initcomponent();
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }

            if (requestCode == RC_LOCATION_UPDATES_PERMISSION_CHECK)
            {
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    InitializeLocationManager();
                }
                else
                {
                    // Without location there is no bearing, so the snackbar's only action closes
                    // the whole task.
                    Snackbar.Make(rootLayout, "permission", BaseTransientBottomBar.LengthIndefinite)
                        .SetAction("ok", _ =>
                        {
                            // Close the app.
                            FinishAndRemoveTask();
                        }).Show();
                }
            }
            else
            {
                global::Android.Util.Log.Debug("LocationSample", "Don't know how to handle requestCode " + requestCode);
            }
        }

        /// <summary>
        /// Looks up the views and services and wires up the GL surface. OnResume and OnPause use
        /// these fields, so this must have run before them.
        /// </summary>
        void initcomponent()
        {
            rootLayout = FindViewById<View>(Resource.Id.rootview_qibla);
            mSurfaceView = FindViewById<GLSurfaceView>(Resource.Id.surfaceview);

            main_image_dial = FindViewById<ImageView>(Resource.Id.imageViewCompass);
            _needle = FindViewById<ImageView>(Resource.Id.imageViewNeedle);
            _viewright = FindViewById<ImageView>(Resource.Id.viewyaw);
            _viewleft = FindViewById<ImageView>(Resource.Id.viewyawleft);
            _img_kiblah = FindViewById<ImageView>(Resource.Id.img_kiblah);
            _img_back = FindViewById<ImageView>(Resource.Id.img_back);

            mSensorManager = (SensorManager)this.GetSystemService(Context.SensorService);
            mDisplayRotationHelper = new DisplayRotationHelper(this);

            // Set up tap listener.
            mGestureDetector = new GestureDetector(this, new SimpleTapGestureDetector
            {
                SingleTapUpHandler = (arg) =>
                {
                    onSingleTap(arg);
                    return true;
                },
                DownHandler = (arg) =>
                {
                    return true;
                }
            });


            mSurfaceView.SetOnTouchListener(this);
            // Set up renderer.
            mSurfaceView.PreserveEGLContextOnPause = true;
            // OpenGL ES 2.0 context, matching the GLES20 calls in the renderer callbacks.
            mSurfaceView.SetEGLContextClientVersion(2);
            mSurfaceView.SetEGLConfigChooser(8, 8, 8, 8, 16, 0); // Alpha used for plane blending.
            mSurfaceView.SetRenderer(this);
            // Continuous mode makes OnDrawFrame run every frame, and each run calls
            // Session.Update.
            mSurfaceView.RenderMode = Rendermode.Continuously;
        }

        /// <summary>
        /// Re-hooks the back image and restarts the countdown, creates the ARCore session on the
        /// first resume, resumes the session, the surface and rotation tracking, registers both
        /// sensors and starts the location lookup. A failure to create the session shows a toast
        /// and returns before the sensors or location are set up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            _img_back.Click += _img_back_Click;

            // A new timer on each resume; OnPause has stopped the previous one.
            CountDown();

            // ARCore requires camera permissions to operate. If we did not yet obtain runtime
            // permission on Android M and above, now is a good time to ask the user for it.

            string message = null;
            try
            {
                // The session made on the first resume is resumed again later, so it keeps the
                // camera texture name that OnSurfaceCreated gave it.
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
                // Any other Java exception thrown while creating the session lands here and shows
                // the permission message.
                message = "Please open your camera permission";

            }

            if (message != null)
            {
                Toast.MakeText(this, message, ToastLength.Long).Show();
                return;
            }

            // Support is checked with a default Config; if it fails, the activity finishes before
            // anything else is resumed.
            Config config = new Config(mSession);
            if (!mSession.IsSupported(config))
            {
                Toast.MakeText(this, "This device does not support AR", ToastLength.Long).Show();
                Finish();
                return;
            }

            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) == Permission.Granted)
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
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 0);
            }


            // Both sensors feed the same listener at game rate, and ProcessCompass tells their
            // events apart by sensor type.
            mSensorManager.RegisterListener(this, mSensorManager.GetDefaultSensor(SensorType.MagneticField), SensorDelay.Game);
            mSensorManager.RegisterListener(this, mSensorManager.GetDefaultSensor(SensorType.Accelerometer), SensorDelay.Game);



            locationManager = (LocationManager)GetSystemService(Context.LocationService);

            // With fine location granted, a cached fix is used or live updates are requested.
            // Otherwise the permission is requested with code 1100, and OnRequestPermissionsResult
            // continues from there.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)

            {
                Console.WriteLine("Permission Granted");
                GetLastLocationFromDevice();
            }
            else
            {
                Console.WriteLine("Permission NOT Granted");
                RequestLocationPermission(requestCode: RC_LOCATION_UPDATES_PERMISSION_CHECK);
            }


        }

        private void _img_back_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }



        /// <summary>
        /// When Android says a rationale is due, a snackbar's action makes the request; otherwise
        /// the request is made at once. The answer arrives in OnRequestPermissionsResult under
        /// requestCode.
        /// </summary>
        void RequestLocationPermission(int requestCode)
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessFineLocation))

            {

                Snackbar.Make(rootLayout, "permission", BaseTransientBottomBar.LengthIndefinite).SetAction("ok", _ =>
                {
                    ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.AccessFineLocation }, requestCode);
                }).Show();
            }
            else
            {
                ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.AccessFineLocation }, requestCode);
            }
        }

        /// <summary>
        /// Tears down only while camera permission is held. Without it, camera permission is
        /// requested again with code 10, and the sensors, location updates and session are left as
        /// they are.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // Unhooked and stopped here because OnResume hooks it again and starts a new timer, so
            // handlers and timers do not pile up across resumes.
            _img_back.Click -= _img_back_Click;
            timer?.Stop();
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) == Permission.Granted)
            {


                mSensorManager.UnregisterListener(this);

                try
                {
                    // Any exception, including one from a null locationManager, is swallowed so
                    // the rest of the pause still runs.
                    locationManager.RemoveUpdates(this);
                }
                catch (System.Exception) { }


                // Pauses the rotation helper, the surface and the session in the reverse of the
                // order OnResume resumed them; mSession is null if its creation failed.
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
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.Camera))
                {
                    ActivityCompat.RequestPermissions(this, new string[1] { Android.Manifest.Permission.Camera }, 10);
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 10);
                }
            }
        }


        /// <summary>
        /// Keeps the screen on whenever the window gains focus; nothing in this class clears the
        /// flag.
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
        /// Picks an enabled provider by coarse-accuracy criteria and logs it, storing an empty
        /// string when none match. It then asks for GPS updates with no minimum time or distance,
        /// so OnLocationChanged runs for every GPS fix.
        /// </summary>
        void InitializeLocationManager()
        {
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Coarse
            };
            IList<string> acceptableLocationProviders = locationManager.GetProviders(criteriaForLocationService, true);

            if (acceptableLocationProviders.Any())
            {
                _locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                _locationProvider = string.Empty;
            }
            Log.Debug(TAG, "Using " + _locationProvider + ".");

            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            Log.Debug(TAG, "RequestLocationUpdates DONE ");
        }



        /// <summary>
        /// Called on the UI thread by the gesture detector, while OnDrawFrame dequeues on the GL
        /// thread, so the queue has to be a concurrent one.
        /// </summary>
        void onSingleTap(MotionEvent e)
        {
            // Queue tap if there is space. Tap is lost if queue is full.
            if (mQueuedSingleTaps.Count < 16)
                mQueuedSingleTaps.Enqueue(e);
        }

        /// <summary>
        /// A cached fix sets _currentLocation and direction at once; with no cached fix, live
        /// updates are requested instead. A swallowed exception leaves isLocationDetected false,
        /// and the 3D anchor stays blocked.
        /// </summary>
        void GetLastLocationFromDevice()
        {
            try
            {
                Criteria criteria = new Criteria();
                criteria.PowerRequirement = Power.Medium;
                string provider = locationManager.GetBestProvider(criteria, true);

                // With no cached fix, or no best provider while every provider is off, live updates
                // are requested instead. A missing permission ends in the empty catch with no
                // location.
                Location pLastLocation = provider == null ? null : locationManager.GetLastKnownLocation(provider);
                if (pLastLocation == null)
                {
                    StartRequestingLocationUpdates();
                }
                else
                {
                    _currentLocation = pLastLocation;
                    // Only the coordinates of this Location matter, because BearingTo reads just
                    // its latitude and longitude.
                    Location pDestLocation = new Location("");
                    pDestLocation.Latitude = kiblahLatitude;
                    pDestLocation.Longitude = kiblahLongitude;
                    // Example: a result of -60 means the target lies 60 degrees west of north,
                    // which selects the 220 to 280 window in ProcessCompass.
                    direction = pLastLocation.BearingTo(pDestLocation);
                    Log.Debug(TAG, "Current location = " + pLastLocation + ".");
                    Log.Debug(TAG, "Kiblah direction = " + direction + ".");
                    isLocationDetected = true;
                }
            }
            catch (System.Exception) { }


        }

        /// <summary>
        /// GPS updates with no minimum interval and a minimum movement of 1 metre, delivered to
        /// OnLocationChanged.
        /// </summary>
        void StartRequestingLocationUpdates()
        {
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 1, this);
        }

        /// <summary>
        /// Runs on the GL thread each time the surface and its context are created. It builds the
        /// camera background texture, the model, the plane grid and the point cloud renderer. A
        /// failure to read the model or the plane texture is only logged, and creation goes on with
        /// the next renderer.
        /// </summary>
        public void OnSurfaceCreated(Javax.Microedition.Khronos.Opengles.IGL10 gl, Javax.Microedition.Khronos.Egl.EGLConfig config)
        {
            GLES20.GlClearColor(0.1f, 0.1f, 0.1f, 1.0f);


            // Create the texture and pass it to ARCore session to be filled during update().
            mBackgroundRenderer.CreateOnGlThread(/*context=*/this);

            // The session fills this texture with the camera image on each Update, and
            // BackgroundRenderer draws it.
            if (mSession != null)
            {
                mSession.SetCameraTextureName(mBackgroundRenderer.TextureId);
            }

            // Prepare the other rendering objects.
            try
            {
                mVirtualObject.CreateOnGlThread(this, "iconekebla.obj", "kebla.jpg");

                mVirtualObject.setMaterialProperties(0.0f, 3.5f, 1.0f, 6.0f);

            }
            catch (IOException e)
            {
                Log.Error(TAG, "Failed to read obj file " + e.Message);
            }
            try
            {
                mPlaneRenderer.CreateOnGlThread(/*context=*/this, "trigrid.png");
            }
            catch (IOException e)
            {
                Log.Error(TAG, "Failed to read plane texture " + e.Message);
            }
            mPointCloud.CreateOnGlThread(/*context=*/this);
        }
        /// <summary>
        /// The new size is stored for UpdateSessionIfNeeded at the start of the next frame, and the
        /// viewport covers the whole surface.
        /// </summary>
        public void OnSurfaceChanged(Javax.Microedition.Khronos.Opengles.IGL10 gl, int width, int height)
        {
            mDisplayRotationHelper.OnSurfaceChanged(width, height);
            GLES20.GlViewport(0, 0, width, height);
        }



        /// <summary>
        /// Runs each frame on the GL thread. It updates the session and draws the camera image and
        /// the point cloud, then either looks for a place to anchor the model or draws the anchored
        /// model. Both anchoring and drawing stop once is2DDrawed is set.
        /// </summary>
        public void OnDrawFrame(Javax.Microedition.Khronos.Opengles.IGL10 gl)
        {
            GLES20.GlClear(GLES20.GlDepthBufferBit | GLES20.GlColorBufferBit);

            if (mSession == null)
            {
                return;
            }

            // Notify ARCore session that the view size changed so that the perspective matrix and
            // the video background can be properly adjusted.
            mDisplayRotationHelper.UpdateSessionIfNeeded(mSession);

            try
            {
                Frame frame = mSession.Update();
                Google.AR.Core.Camera camera = frame.Camera;
                // Handle taps. Handling only one tap per frame, as taps are usually low frequency
                // compared to frame rate.
                MotionEvent tap = null;
                mQueuedSingleTaps.TryDequeue(out tap);

                // Draw background.
                mBackgroundRenderer.Draw(frame);

                // The camera image is drawn before this check, so the feed still shows while
                // tracking is paused; points, hit tests and models are skipped.
                if (camera.TrackingState == TrackingState.Paused)
                {
                    return;
                }

                // Get projection matrix.
                float[] projmtx = new float[16];


                // Near plane 0.1 and far plane 100 in metres; the same projection is used for the
                // point cloud and the model.
                camera.GetProjectionMatrix(projmtx, 0, 0.1f, 100.0f);

                // Get camera matrix and draw.
                float[] viewmtx = new float[16];

                camera.GetViewMatrix(viewmtx, 0);

                // Compute lighting from average intensity of the image.
                float lightIntensity = frame.LightEstimate.PixelIntensity;

                // Visualize tracked points.
                PointCloud pointCloud = frame.AcquirePointCloud();

                mPointCloud.Update(pointCloud);

                mPointCloud.Draw(camera.DisplayOrientedPose, viewmtx, projmtx);

                // App is repsonsible for releasing point cloud resources.
                pointCloud.Release();
                // Get camera and projection matrix

                float[] cameraMatrix = new float[16];

                camera.DisplayOrientedPose.ToMatrix(cameraMatrix, 0);


                // Create tmporary list if detected planes
                List<Google.AR.Core.Plane> allPlanes = new List<Google.AR.Core.Plane>();

                // Copies every plane the session knows, in any tracking state, into a list before
                // the loop below.
                foreach (Google.AR.Core.Plane pPlane in mSession.GetAllTrackables(Java.Lang.Class.FromType(typeof(Plane))))

                {

                    allPlanes.Add(pPlane);
                }

                // temp array for holding the calculation result
                float[] scratch = new float[16];
                float[] cameraScratch = new float[16];

                float[] vPMatrix = new float[16];
                Android.Opengl.Matrix.MultiplyMM(cameraScratch, 0, cameraMatrix, 0, scratch, 0);
                Android.Opengl.Matrix.MultiplyMM(vPMatrix, 0, projmtx, 0, cameraScratch, 0);

                // The hit-test point is the middle of the view, in screen pixels.
                x1 = mSurfaceView.Width / 2f;
                y1 = mSurfaceView.Height / 2f;

                // The first tracking plane met while neither flag is set runs the hit test and
                // then either returns after anchoring or breaks out of the loop. Every plane
                // reached before that, and every plane once a flag is set, runs the anchor drawing
                // below. With no planes nothing is drawn, and with several the anchors are drawn
                // once per plane.
                foreach (Plane plane in allPlanes)
                {
                    if (plane.TrackingState == TrackingState.Tracking)
                    {
                        // Called for every tracking plane on every frame; hideLoadingMessage posts
                        // its work to the UI thread because this is the GL thread.
                        hideLoadingMessage();


                        if (!is3DDrawed && !is2DDrawed)
                        {
                            // Hit test through the view centre; ARCore sorts hits by distance from
                            // the camera, so the nearest qualifying surface is anchored.
                            var hits = frame.HitTest(x1, y1);
                            foreach (var hit in hits)
                            {
                                var trackable = hit.Trackable;
                                // The 3D pointer is anchored only when the heading is within 90 to
                                // 180 inclusive and a location has been obtained. This check does
                                // not follow the facing window of ProcessCompass.
                                if (azimuth >= 90 && azimuth <= 180 && isLocationDetected)
                                {
                                    // Accepts a plane hit only inside the plane's polygon, or a
                                    // feature point that carries an estimated surface normal.
                                    if (trackable is Plane && ((Plane)trackable).IsPoseInPolygon(hit.HitPose) || (trackable is global::Google.AR.Core.Point && ((Google.AR.Core.Point)trackable).GetOrientationMode() == Google.AR.Core.Point.OrientationMode.EstimatedSurfaceNormal))
                                    {
                                        // At most 16 anchors: the oldest is detached from the
                                        // session and removed from the list before a new one is
                                        // added.
                                        if (mAnchors.Count >= 16)
                                        {
                                            mAnchors[0].Detach();
                                            mAnchors.RemoveAt(0);
                                        }
                                        mAnchors.Add(hit.CreateAnchor());
                                        is3DDrawed = true;
                                        // Returning ends this frame before anything is drawn; the
                                        // model appears from the next frame, and is3DDrawed
                                        // prevents any further hit tests.
                                        return;
                                    }
                                }

                            }
                            // No qualifying hit: leave the plane loop, so no model is drawn this
                            // frame.
                            break;
                        }
                    }

                    float scaleFactor = 0.1f;
                    if (!is2DDrawed)
                    {
                        foreach (Google.AR.Core.Anchor anchor in mAnchors)
                        {
                            // Anchors that ARCore is not tracking right now are skipped for this
                            // frame but kept in the list.
                            if (anchor.TrackingState != TrackingState.Tracking)
                            {
                                continue;
                            }




                            // Get the current pose of an Anchor in world space. The Anchor pose is updated
                            // during calls to session.update() as ARCore refines its estimate of the world.
                            anchor.Pose.ToMatrix(mAnchorMatrix, 0);
                            // The model sits at the anchor pose at scale 0.1, with
                            // -kiblahDirection passed as its angle; the sensor callback changes
                            // that value between frames.
                            mVirtualObject.updateModelMatrix(mAnchorMatrix, scaleFactor, -kiblahDirection);

                            // Update and draw the model.
                            mVirtualObject.Draw(viewmtx, projmtx, lightIntensity);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in the frame is logged and the rest of the frame is dropped
                // instead of reaching the GL thread.
                Log.Error(TAG, "Exception on the OpenGL thread", ex);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread, once per
        /// second.
        /// </summary>
        void CountDown()
        {
            timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += OnTimedEvent;
            timer.Enabled = true;
        }

        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // elapsedMillis counts milliseconds, 1000 per tick. After ten ticks it reaches 10000
            // and the timer is disposed. elapsedMillis is never reset, so a timer started by a later
            // OnResume stops on its first tick.
            elapsedMillis += 1000;
            Log.Error("OnTimedEvent", " Second N° " + (elapsedMillis / 1000));

            if (elapsedMillis >= 10000)
            {
                // Disposing stops further ticks, and setting the field to null makes the
                // timer?.Stop in OnPause skip it.
                timer.Dispose();
                timer = null;
                Log.Error("OnTimedEvent", " End Timer ");

                // hideLoadingMessage posts to the UI thread, so it can be called from this pool
                // thread.
                hideLoadingMessage();


                // If no anchor exists yet, the 2D image is shown once on the UI thread and
                // is2DDrawed is set, which stops AR anchoring and model drawing from the next
                // frame on.
                if (!is3DDrawed)
                {
                    RunOnUiThread(() =>
                    {
                        _img_kiblah.Visibility = ViewStates.Visible;
                        _img_kiblah.Invalidate();
                        is2DDrawed = true;

                    });
                }

            }
        }

        void showLoadingMessage()
        {
            RunOnUiThread(() =>
            {
            });
        }

        /// <summary>
        /// Dismisses and forgets the snackbar on the UI thread; once the field is null, further
        /// calls do nothing, which matters because OnDrawFrame calls this on every frame a plane
        /// tracks.
        /// </summary>
        void hideLoadingMessage()
        {
            RunOnUiThread(() =>
            {
                if (mLoadingMessageSnackbar != null)
                {
                    mLoadingMessageSnackbar.Dismiss();
                }
                mLoadingMessageSnackbar = null;
            });
        }

        /// <summary>
        /// Passes surface touches to the gesture detector; its result decides whether the surface
        /// keeps receiving the rest of the touch.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return mGestureDetector.OnTouchEvent(e);
        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Registered without a Handler, so events arrive on the main thread and ProcessCompass can
        /// change views directly.
        /// </summary>
        public void OnSensorChanged(SensorEvent e)
        {
            ProcessCompass(e);
        }
        /// <summary>
        /// Synchronized locks this instance for each call, so two sensor events never interleave
        /// inside the filters and heading updates. It smooths the raw vectors and derives the
        /// heading, then animates the dial. Once a location is known, it also animates the needle
        /// and the 2D image, picks which hint to show, and filters pitch and roll.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]

        void ProcessCompass(SensorEvent e)
        {
            // Exponential smoothing in which each reading counts for 3 percent. Example:
            // mGravity[0] at 0 and a reading of 9.8 give 0.97 * 0 + 0.03 * 9.8 = 0.294, so the
            // vectors take many samples to settle.
            float alpha = 0.97f;

            if (e.Sensor.Type == SensorType.Accelerometer)
            {
                mGravity[0] = alpha * mGravity[0] + (1 - alpha) * e.Values[0];
                mGravity[1] = alpha * mGravity[1] + (1 - alpha) * e.Values[1];
                mGravity[2] = alpha * mGravity[2] + (1 - alpha) * e.Values[2];
            }

            if (e.Sensor.Type == SensorType.MagneticField)
            {
                mGeomagnetic[0] = alpha * mGeomagnetic[0] + (1 - alpha) * e.Values[0];
                mGeomagnetic[1] = alpha * mGeomagnetic[1] + (1 - alpha) * e.Values[1];
                mGeomagnetic[2] = alpha * mGeomagnetic[2] + (1 - alpha) * e.Values[2];
            }

            // Fails while the vectors give no usable orientation, such as right after start when
            // both are near zero; in that case nothing below is updated.
            if (SensorManager.GetRotationMatrix(R, I, mGravity, mGeomagnetic))
            {
                float[] orientation = new float[3];
                SensorManager.GetOrientation(R, orientation);
                // GetOrientation gives azimuth in radians from -π to π. QiblaMath.RTD is degrees
                // per radian (180/π), so -1.5708 becomes -90 and the next line maps it to 270.
                azimuth = (float)(orientation[0] * QiblaMath.RTD);
                azimuth = (azimuth + 360) % 360;
                // The dial turns opposite to the heading, around its centre, from the last angle
                // to the new one; FillAfter keeps the final angle shown until the next animation
                // starts from currentAzimuth.
                Android.Views.Animations.Animation ra = new Android.Views.Animations.RotateAnimation(-currentAzimuth, -azimuth,
                        Android.Views.Animations.Dimension.RelativeToSelf, 0.5f,
                        Android.Views.Animations.Dimension.RelativeToSelf,
                        0.5f);

                currentAzimuth = azimuth;

                ra.Duration = 500;
                ra.RepeatCount = 0;
                ra.FillAfter = true;
                main_image_dial.StartAnimation(ra);

                if (_currentLocation != null)
                {
                    int qiblaDegree = (int)QiblaCalculator.doCalculate(_currentLocation.Latitude,
                                _currentLocation.Longitude);

                    // The relative bearing is not wrapped: direction 40 and azimuth 10 give 30,
                    // while direction -60 and azimuth 300 give -360, which looks the same as 0 on
                    // screen.
                    kiblahDirection = direction - azimuth;

                    // The needle turns from its last angle to the relative bearing, and the same
                    // animation object is started on the 2D image as well.
                    Android.Views.Animations.RotateAnimation ra1 = new Android.Views.Animations.RotateAnimation(currentDegreeNeedle,
                                kiblahDirection,
                                Android.Views.Animations.Dimension.RelativeToSelf, 0.5f,
                                Android.Views.Animations.Dimension.RelativeToSelf,
                                0.5f);


                    currentDegreeNeedle = kiblahDirection;


                    ra1.Duration = 500;
                    ra1.RepeatCount = 0;
                    ra1.FillAfter = true;

                    Android.Views.Animations.RotateAnimation ra2 = new Android.Views.Animations.RotateAnimation(currentDegreeNeedle,
                                qiblaDegree,
                                Android.Views.Animations.Dimension.RelativeToSelf, 0.5f,
                                Android.Views.Animations.Dimension.RelativeToSelf,
                                0.5f);

                    ra2.Duration = 500;

                    ra2.FillAfter = true;

                    _needle.StartAnimation(ra1);

                    _img_kiblah.StartAnimation(ra1);

                    // The heading turned so that the bearing to the target falls in the middle of
                    // the window that counts as facing it: 250 in 220 to 280 inclusive for a
                    // target west of north, 135 in 90 to 180 otherwise. Below the window the left
                    // hint shows; above it the right hint shows.
                    float facing = (azimuth - direction + (direction < 0 ? 250 : 135) + 360) % 360;
                    // Example for a target west of north: direction -60 and azimuth 300 give (300
                    // + 60 + 250 + 360) % 360 = 250, inside 220 to 280, so both hints hide.
                    if (direction < 0)
                    {
                        // Facing the target: both hints hide, and after the countdown the 2D image
                        // shows unless an anchor exists.
                        if (facing >= 220 && facing <= 280)
                        {
                            _viewright.Visibility = ViewStates.Invisible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();

                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.Visibility = ViewStates.Visible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else if (facing < 220)
                        {
                            // Heading short of the window: only the left hint shows, and after the
                            // countdown the 2D image is hidden.
                            _viewright.Visibility = ViewStates.Invisible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();
                            _viewleft.ClearAnimation();


                            _viewleft.Visibility = ViewStates.Visible;
                            _viewleft.Invalidate();
                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else if (facing > 280)
                        {
                            // Heading past the window: only the right hint shows, and after the
                            // countdown the 2D image is hidden.
                            _viewright.ClearAnimation();
                            _viewright.Visibility = ViewStates.Visible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();

                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else
                        {
                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same layout for a target at or east of north, using the 90 to 180
                        // window.
                        if (facing >= 90 && facing <= 180)
                        {
                            _viewright.Visibility = ViewStates.Invisible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();

                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.Visibility = ViewStates.Visible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else if (facing < 90)
                        {
                            _viewright.Visibility = ViewStates.Invisible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();
                            _viewleft.ClearAnimation();
                            _viewleft.Visibility = ViewStates.Visible;
                            _viewleft.Invalidate();

                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else if (facing > 180)
                        {
                            _viewright.ClearAnimation();
                            _viewright.Visibility = ViewStates.Visible;
                            _viewright.Invalidate();
                            _viewleft.Visibility = ViewStates.Invisible;
                            _viewleft.Invalidate();

                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                        else
                        {
                            if ((elapsedMillis >= 10000))
                            {
                                if (!is3DDrawed)
                                {
                                    _img_kiblah.ClearAnimation();
                                    _img_kiblah.Visibility = ViewStates.Invisible;
                                    _img_kiblah.Invalidate();
                                    is2DDrawed = true;
                                }
                            }
                        }
                    }

                    // Multiplying by 57.29578 turns radians into degrees; values outside -90 to 90
                    // are folded back by adding or subtracting 180, so 120 becomes -60.
                    double pitchInDegree = orientation[1] * 57.29578f;
                    double rollInDegree = orientation[2] * 57.29578f;
                    if (pitchInDegree > 90)
                    {
                        pitchInDegree = pitchInDegree - 180;
                    }

                    if (pitchInDegree < -90)
                    {
                        pitchInDegree = pitchInDegree + 180;
                    }

                    if (rollInDegree > 90)
                    {

                        rollInDegree = rollInDegree - 180;
                    }

                    if (rollInDegree < -90)
                    {
                        rollInDegree = rollInDegree + 180;
                    }
                    // Milliseconds since the epoch; on the first sample the history was just
                    // seeded with this time, so dt is zero.
                    double currentTime = Java.Lang.JavaSystem.CurrentTimeMillis();
                    if (!start)
                    {
                        lastTime = currentTime;
                        lastRoll = rollInDegree;
                        lastPitch = pitchInDegree;
                    }
                    start = true;

                    // Seconds since the previous sample.
                    double dt = (currentTime - lastTime) / 1000.0;
                    rollInDegree = lowPassPointerLevel(rollInDegree, lastRoll, dt);
                    pitchInDegree = lowPassPointerLevel(pitchInDegree, lastPitch, dt);
                    lastTime = currentTime;
                    lastRoll = rollInDegree;
                    lastPitch = pitchInDegree;
                }
            }
        }

        public double lowPass(double input, double lastOutput, double dt)
        {


            double timeConstant = dt - SensorSendTime;
            SensorSendTime = (long)dt;

            timeConstant /= 1000.0;

            double RC = 1;

            double alpha = timeConstant / (RC + timeConstant);


            return (alpha * input) + (1 - alpha) * lastOutput;
        }
        /// <summary>
        /// Moves the output toward the input by t = dt / (0.25 + dt), with dt in seconds. Example:
        /// dt 0.25 gives t 0.5, halfway between the last and the new value; dt 0 returns lastOutput
        /// unchanged, as on the first sample.
        /// </summary>
        public double lowPassPointerLevel(double input, double lastOutput, double dt)
        {
            double gpsServiceUpdateTime = 250f;
            double alpha = gpsServiceUpdateTime / 1000;
            double t = dt / (alpha + dt);
            return (t * input) + (1 - t) * lastOutput;
        }

        #region LocationListener

        /// <summary>
        /// Each fix replaces _currentLocation and recomputes direction; ProcessCompass and
        /// OnDrawFrame pick up the new values on their next call.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            _currentLocation = location;

            Location pDestLocation = new Location("");
            pDestLocation.Latitude = kiblahLatitude;
            pDestLocation.Longitude = kiblahLongitude;
            direction = location.BearingTo(pDestLocation);


            Log.Debug(TAG, "current location = " + location + ".");
            isLocationDetected = true;
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }
        #endregion

        /// <summary>
        /// The back image click also ends up here, so both paths close the activity the same way.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }
    }
}
