/*
 * Exercises the startup path: the splash with its progress bar and aspect-dependent image, the
 * order of startup steps in the log, one-time singleton creation, and the logo screen that hides
 * the game canvas for a fixed time. Startup runs frame by frame until the splash object is
 * destroyed, and Field reads private serialized members to inspect it. The logo tests load images
 * from a streaming assets path given either as a folder or as a file URL.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Advertising;
using HeroCraftSDK.API;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void StartupRunsInOrderUntilTheSplashIsGoneAndSingletonsAreMadeOnce()
    {
        Splash splash = StartupScene.Load();
        var bar = Field<ProgressBarCircle>(splash, "m_progressBar");
        var barValues = new System.Collections.Generic.List<float>();
        // At most 1000 frames run, and the loop ends once the destroyed splash compares false; bar
        // values are recorded only when they change.
        for (int frame = 0; frame < 1000 && splash; frame++)
        {
            Engine.Frame();
            if (splash && (barValues.Count == 0 || barValues.Last() != bar.Value))
                barValues.Add(bar.Value);
        }

        Assert.False(splash);
        Assert.Equal("Splash 16:9", Field<Image>(splash, "m_targetImage").sprite.name);
        // The first recorded value is skipped; the next three show the bar rising in steps of 0.1
        // from zero.
        Assert.Equal(new[] { 0f, 0.1f, 0.2f }, barValues.Skip(1).Take(3));
        Assert.Equal(1f, barValues.Last());
        string[] steps = { "Unbiased time started", "Running update scripts", "Init HCSDK successful", "Loading scene EpisodeSelection", "Scene EpisodeSelection loaded", "OnAnimComplete" };
        // Steps found in the log must appear in this order. Sorting by IndexOf puts a step absent
        // from the log first while the filter drops it, so any missing step also fails the check.
        Assert.Equal(steps.OrderBy(s => Log.IndexOf(s)), steps.Where(s => Log.Contains(s)));
        Assert.True(Promo.s_bonusesCallback != null);

        AdvertisingManager ads = AdvertisingManager.Instance;
        // A second SingletonManager listing the advertising prefab must not replace the existing
        // instance or log a repeated creation.
        new GameObject("SingletonManager").AddComponent<SingletonManager>().m_singletones = new[] { StartupScene.AdvertisingPrefab() };
        Assert.Same(ads, AdvertisingManager.Instance);
        Assert.DoesNotContain("second time", Log);
    }

    [Fact]
    public void SplashOnA4x3ScreenWithAFailedSdkRegistersNoPromoCallback()
    {
        // A 4:3 camera aspect selects the 4:3 splash image; with SDK start-up failing, no promo
        // callback is registered.
        new GameObject("Main Camera").AddComponent<Camera>().aspect = 4f / 3f;
        Core.InitSucceeds = false;
        Splash splash = StartupScene.CreateSplash(new GameObject("GameCanvas"));
        Engine.Frame();

        Assert.Equal("Splash 4:3", Field<Image>(splash, "m_targetImage").sprite.name);
        Assert.Null(Promo.s_bonusesCallback);
    }

    private LogoLoader StartLogo(string streamingAssets)
    {
        Application.streamingAssetsPath = streamingAssets;
        LogoLoader loader = StartupScene.CreateLogoLoader(new GameObject("GameCanvas"));
        // The game canvas starts hidden, so its reactivation marks the end of the logo.
        loader.gameCanavas.SetActive(false);
        loader.gameObject.SetActive(true);
        Engine.Frame();
        return loader;
    }

    [Fact]
    public void LogoShowsForThreeSecondsFromFilesOrAddresses()
    {
        // The same logo must load from a plain folder path and from a file URL.
        foreach (string path in new[] { Application.streamingAssetsPath, "file://" + Application.streamingAssetsPath })
        {
            LogoLoader loader = StartLogo(path);
            Assert.Equal(4, loader.image.sprite.texture.width);
            Assert.Equal(2, loader.image.sprite.texture.height);
            Assert.Equal(2, loader.background.sprite.texture.width);
            // Just short of three seconds the canvas is still hidden; 0.2 s later the logo has
            // ended, the canvas is shown and the loader object is deactivated.
            Engine.Frames((int)(2.9f / Engine.c_frameStep));
            Assert.False(loader.gameCanavas.activeSelf);
            Engine.Frames((int)(0.2f / Engine.c_frameStep));
            Assert.True(loader.gameCanavas.activeSelf);
            Assert.False(loader.gameObject.activeSelf);
        }
    }

    [Fact]
    public void LogoEndsAtOnceOnAnEndedTouchOrWithNoLogo()
    {
        LogoLoader loader = StartLogo(Application.streamingAssetsPath);
        // A touch that only begins does not end the logo; the ended phase does.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
        Engine.Frame();
        Assert.False(loader.gameCanavas.activeSelf);
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
        Engine.Frame();
        Assert.True(loader.gameCanavas.activeSelf);

        Input.touches = new Touch[0];
        // An empty temporary folder gives no logo image, and the game canvas is shown at once.
        loader = StartLogo(Directory.CreateTempSubdirectory().FullName);
        Assert.Null(loader.image.sprite);
        Assert.True(loader.gameCanavas.activeSelf);
    }
}
