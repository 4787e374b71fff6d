using System.Globalization;

namespace Application.Common.Helpers;

/// <summary>
/// Jalali (Persian calendar) strings with ASCII digits: dates as yyyy/MM/dd.
/// </summary>
public static class PersianDateHelper
{
    private static readonly PersianCalendar Calendar = new();

    public static string ToJalaliDateString(DateTime value)
        => $"{Calendar.GetYear(value):0000}/{Calendar.GetMonth(value):00}/{Calendar.GetDayOfMonth(value):00}";

    /// <summary>yyyy/MM/dd HH:mm:ss, for example 1405/09/22 14:05:09.</summary>
    public static string ToJalaliDateTimeString(DateTime value)
        => $"{ToJalaliDateString(value)} {value:HH:mm:ss}";
}
