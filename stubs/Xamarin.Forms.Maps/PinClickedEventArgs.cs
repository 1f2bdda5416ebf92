// Stands in for Xamarin.Forms.Maps.PinClickedEventArgs.
using System;

namespace Xamarin.Forms.Maps
{
    public class PinClickedEventArgs : EventArgs
    {
    }
}
