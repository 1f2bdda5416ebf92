// Stands in for Xamarin.Forms.Forms of the Android platform: Init puts the stand-in platform services under Xamarin.Forms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object sLock = new object();
        static bool sRegistered;

        public static bool IsInitialized { get; private set; }

        /// <summary>Safe to call more than once: the platform services, device info and ticker are made once.</summary>
        public static void Init(Context activity, Bundle bundle) => Init(activity, bundle, Assembly.GetCallingAssembly());

        public static void Init(Context activity, Bundle bundle, Assembly resourceAssembly)
        {
            lock (sLock)
            {
                PlatformServices.LoadReferences(activity?.GetType().Assembly);
                PlatformServices.LoadReferences(resourceAssembly);
                if (!(Try(() => Device.PlatformServices) is PlatformServices))
                    Device.PlatformServices = new PlatformServices();
                if (!(Try(() => Device.Info) is PlatformDeviceInfo))
                    Device.Info = new PlatformDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                if (!sRegistered)
                {
                    sRegistered = true;
                    DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                    Registrar.RegisterAll(new Type[0]);
                }
                IsInitialized = true;
            }
        }

        // The getters throw until something is set.
        static object Try(Func<object> get)
        {
            try { return get(); }
            catch (InvalidOperationException) { return null; }
        }
    }
}
