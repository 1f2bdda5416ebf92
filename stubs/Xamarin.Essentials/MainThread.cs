// Stands in for Xamarin.Essentials.MainThread: hands on to Xamarin.Forms' Device, so there is one main-thread queue.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);

        public static Task InvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => Device.InvokeOnMainThreadAsync(func);

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => Device.InvokeOnMainThreadAsync(funcTask);

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => Device.InvokeOnMainThreadAsync(funcTask);
    }
}
