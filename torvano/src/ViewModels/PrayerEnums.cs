namespace torvano.ViewModels
{
    /// <summary>
    /// The five daily prayers by the PrayerTypeId the server gives them (Sunrise, id 2, is not a
    /// prayer and has no iqamah).
    /// </summary>
    public enum PrayerEnums
    {
        Fajr = 1,
        Dhuhr = 3,
        Asr = 4,
        Maghrib = 5,
        Isha = 6
    }
}
