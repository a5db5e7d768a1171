using System;
using HeroCraftSDK.API;
using UnityEngine;

/// <summary>
/// The start: loads the startup scene and runs frames until the splash has loaded the game's first
/// scene, played its Show animation and gone.
/// </summary>
public static class Program
{
    private const int c_maxFrames = 2000;

    public static int Main()
    {
        Products.SetStore(
            new Products.Product { Id = 0, Name = "premium", Price = "4.99", Currency = "USD" },
            new Products.Product { Id = 1, Name = "ammo_pack", Price = "0.99", Currency = "USD" });

        Splash splash = StartupScene.Load();
        Debug.Log("Startup scene loaded");

        int frames = 0;
        while (splash && frames < c_maxFrames)
        {
            Engine.Frame();
            frames++;
        }

        if (splash)
        {
            Debug.LogError("The splash has not finished after " + frames + " frames");
            return 1;
        }
        Debug.LogFormat("Started in {0} frames ({1} s)", frames, Time.time);
        return 0;
    }
}
