// Stand-in for the device plugin that gives a time that changing the device clock can't move: Init
// starts a monotonic clock from the current UTC time.
using System;
using System.Diagnostics;

public static class UnbiasedTimeProvider
{
    private static DateTime s_startUtc;
    private static Stopwatch s_clock;

    public static void Init()
    {
        s_startUtc = DateTime.UtcNow;
        s_clock = Stopwatch.StartNew();
        UnityEngine.Debug.Log("Unbiased time started at " + s_startUtc.ToString("o"));
    }
}
