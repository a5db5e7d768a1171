// Stand-in for the device plugin that gives a time that changing the device clock can't move: Init
// only notes the start, as the game reads no time from it.
using System;

public static class UnbiasedTimeProvider
{
    public static void Init()
    {
        UnityEngine.Debug.Log("Unbiased time started at " + DateTime.UtcNow.ToString("o"));
    }
}
