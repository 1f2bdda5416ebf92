// Stands in for Xamarin.Plugin.Calendar.Models.EventCollection (the app imports the namespace; it marks no events).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Xamarin.Plugin.Calendar.Models
{
    public class EventCollection : Dictionary<DateTime, ICollection>
    {
    }
}
