/*
 * Exercises AdvertisingManager with stub ad providers, payments and localization. The constructor
 * registers a premium product and spawns the analytics and payment managers. Each test spawns the
 * manager from the startup scene's advertising prefab and runs a frame so the providers start. The
 * tests cover when interstitials are prepared and shown, as set by trigger-location progress, win
 * count, the show-frequency property and purchases, as well as provider rotation, rewarded-video
 * events and localized error dialogs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Advertising;
using ChartboostSDK;
using HeroCraftSDK.API;
using TextUtils;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdvertisingTests : EngineTest
{
    /// <summary>
    /// Saved progress for the location that turns interstitials on; these tests expect a value of 2
    /// to start win counting.
    /// </summary>
    private const string c_triggerProgressKey = "GameProgress.Location0";

    public AdvertisingTests()
    {
        // The premium product lets PurchaseProduct succeed later, which turns ads off.
        Products.SetStore(new Products.Product { Id = 0, Name = "premium", Price = "4.99", Currency = "USD" });
        Spawn<AnalyticsManager>();
        Spawn<PaymentManager>();
    }

    private static AdvertisingManager StartAds()
    {
        AdvertisingManager ads = Spawn<AdvertisingManager>(StartupScene.AdvertisingPrefab());
        Engine.Frame();
        return ads;
    }

    [Fact]
    public void WinsCountOnceTheTriggerLocationHasProgressAndShowByFrequency()
    {
        AdvertisingManager ads = StartAds();
        // Wins are not counted while the trigger location has no progress.
        ads.HandleLocationWin();
        Assert.False(ads.NeedShowInterstitial());

        PlayerPrefs.SetInt(c_triggerProgressKey, 2);
        var shown = new List<int>();
        for (int win = 1; win <= 9; win++)
        {
            ads.HandleLocationWin();
            if (ads.NeedShowInterstitial())
                shown.Add(win);
        }
        // Once counting is on, the first counted win shows an ad and then every fourth win does:
        // wins 1, 5 and 9.
        Assert.Equal(new[] { 1, 5, 9 }, shown);

        // A frequency of 0 makes the very next win show an ad.
        Properties.Set("AdvertisingShowFrequency", "0");
        ads.HandleLocationWin();
        Assert.True(ads.NeedShowInterstitial());
    }

    [Fact]
    public void NeedPrepareAndShowFollowProgressLocationAndPurchases()
    {
        AdvertisingManager ads = StartAds();
        PlayerPrefs.SetInt(c_triggerProgressKey, 1);
        // At progress 1, preparing is needed only while the current location is the default one;
        // moving to location 1 turns it off, and progress 2 turns it back on.
        Assert.True(ads.NeedPrepareInterstitial());
        GameManager.Instance.CurrentLocation = new Location(1);
        Assert.False(ads.NeedPrepareInterstitial());

        PlayerPrefs.SetInt(c_triggerProgressKey, 2);
        Assert.True(ads.NeedPrepareInterstitial());
        Assert.False(ads.NeedShowInterstitial());
        ads.HandleLocationWin();
        Assert.True(ads.NeedShowInterstitial());
        // Once a win makes a show due, no further preparing is asked for.
        Assert.False(ads.NeedPrepareInterstitial());

        Products.AnswerPaid = true;
        PaymentManager.Instance.PurchaseProduct("premium", "non_consumable", "shop");
        // Buying premium cancels the show that was pending.
        Assert.False(ads.NeedShowInterstitial());
    }

    [Fact]
    public void InterstitialsRotateAndRunTheirCallbackOnce()
    {
        AdvertisingManager ads = StartAds();
        int calls = 0;
        for (int i = 1; i <= 3; i++)
        {
            ads.PrepareInterstitial();
            // Each show runs its callback exactly once, whichever provider serves it.
            ads.ShowInterstitial(() => calls++);
            Assert.Equal(i, calls);
        }
        string[] shows = Log.Split('\n').Where(l => l.Contains("ad shown") || l.Contains("RaiseRewardedVideoResultReceived")).ToArray();
        // Shows alternate between providers: Herocraft serves the first and third rounds, and
        // another provider serves the second.
        Assert.Equal(new[] { "Herocraft: ad shown", "RaiseRewardedVideoResultReceived", "Herocraft: ad shown" }, shows);

        Chartboost.AdAvailable = false;
        // With no ad available the callback still runs, both without preparing and after
        // preparing, so the count reaches 5 and the load failure is logged.
        ads.ShowInterstitial(() => calls++);
        ads.PrepareInterstitial();
        ads.ShowInterstitial(() => calls++);
        Assert.Equal(5, calls);
        Assert.Contains("fail to load interstitial: NoAdFound", Log);
    }

    [Fact]
    public void RewardedVideoIsAnnouncedShownAndRewardedUnlessSkipped()
    {
        AdvertisingManager ads = Spawn<AdvertisingManager>(StartupScene.AdvertisingPrefab());
        var events = new List<string>();
        ads.RewardedVideoAvailableChanged += (id, available) => events.Add("available " + id + " " + available);
        ads.RewardedVideoResultReceived += (id, result) => events.Add("result " + id + " " + result);
        ads.RewardedVideoRewardReceived += (id, amount) => events.Add("reward " + id + " " + amount);
        Engine.Frame();
        // On the first frame the manager announces that both placements are available.
        Assert.Equal(new[] { "available ammo True", "available lives True" }, events);

        events.Clear();
        ads.PrepareRewardedVideo("ammo");
        ads.ShowRewardedVideo();
        // A skipped ad reports a false result and gives no reward.
        Advertisement.ShowResultToGive = ShowResult.Skipped;
        ads.PrepareRewardedVideo("lives");
        ads.ShowRewardedVideo();
        // A completed ad reports true and is followed by a reward of 1, and availability is
        // announced again after each show.
        Assert.Equal(new[] { "available ammo True", "result ammo True", "reward ammo 1", "available ammo True", "available lives True", "result lives False", "available lives True" }, events);
    }

    [Fact]
    public void PremiumRegistersNoProvider()
    {
        GameManager.IsPremium = true;
        AdvertisingManager ads = StartAds();
        int calls = 0;
        ads.PrepareInterstitial();
        ads.ShowInterstitial(() => calls++);
        ads.PrepareRewardedVideo("ammo");
        ads.ShowRewardedVideo();

        // Premium registers no provider, so callbacks never run and the Unity Ads manager never
        // starts.
        Assert.Equal(0, calls);
        Assert.DoesNotContain("UnityADSManager Start", Log);
    }

    [Fact]
    public void ErrorsOpenTheLocalizedConfirmDialog()
    {
        PlayerPrefs.SetString("currentLangugeId", "en");
        Spawn<LocalizationManager>(StartupScene.LocalizationPrefab());
        Spawn<DialogManager>(StartupScene.DialogsPrefab());
        AdvertisingManager ads = StartAds();
        var dialog = DialogManager.Instance.GetDialog<DialogActionConfirm>();
        // Opening the dialog once and checking its button shows that localization is loaded before
        // the error calls reuse the dialog.
        dialog.Open();
        Engine.Frame();
        Assert.Equal("OK", Field<TextLocalization>(dialog, "m_confirmButtonText").GetComponent<Text>().text);
        dialog.OnConfirmButtonClick();

        // Each error opens the shared confirm dialog with a localized message, and confirming
        // closes it.
        ads.ShowNoConnectionError();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("OK", Field<TextLocalization>(dialog, "m_confirmButtonText").GetComponent<Text>().text);
        Assert.Equal("No internet connection. Please try again later.", Field<TextLocalization>(dialog, "m_message").GetComponent<Text>().text);
        dialog.OnConfirmButtonClick();
        Assert.False(dialog.gameObject.activeSelf);

        ads.ShowNoOffersError();
        Assert.Equal("No offers are available now. Please try again later.", Field<TextLocalization>(dialog, "m_message").stringValue);
        // Every key used resolved to a string, so nothing was reported as missing.
        Assert.DoesNotContain("string not found", Log);
    }
}
