/*
 * Builds the startup scene in code: a camera, an inactive game canvas holding the SingletonManager
 * with its manager prefabs and the Splash, and a LogoLoader that is turned on last. The helpers
 * create GameObjects and components and write private serialized fields through Engine.SetField,
 * so each prefab and child is wired before Load returns the Splash. Children created inactive here
 * stay off until other code turns them on.
 */
using System;
using System.IO;
using Assets.Scripts.Achievements;
using Assets.Scripts.Advertising;
using Assets.Scripts.Advertising.AdvertisingProviders;
using TextUtils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the startup scene: builds its objects and sets their serialized fields, as a
/// scene file would.
/// </summary>
public static class StartupScene
{
    /// <summary>
    /// The active flag is set before parenting, and a child turned off this way stays off even when
    /// its parent is later turned on; parent must not be null, since its transform is read.
    /// </summary>
    public static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var child = new GameObject(name);
        child.SetActive(active);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// The sprite covers the whole blank texture, pivoted at its centre; for example, 16 by 9 gives
    /// a rect from (0, 0) to (16, 9) with pivot (0.5, 0.5).
    /// </summary>
    public static Sprite CreateSprite(string name, int width, int height)
    {
        Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Passes the component type's name to Engine.CreatePrefab, for example "PaymentManager" for
    /// Prefab&lt;PaymentManager&gt;(), and adds that one component to the object it returns.
    /// </summary>
    public static GameObject Prefab<T>() where T : Component
    {
        GameObject prefab = Engine.CreatePrefab(typeof(T).Name);
        prefab.AddComponent<T>();
        return prefab;
    }

    public static GameObject AdvertisingPrefab()
    {
        GameObject prefab = Prefab<AdvertisingManager>();
        var manager = prefab.GetComponent<AdvertisingManager>();
        // Each provider sits on its own inactive child of the prefab, and the manager's private
        // fields point at those components; m_fyber is given the UnityADSManager component.
        Engine.SetField(manager, "m_dummy", Child("DummyProvider", prefab, false).AddComponent<DummyProvider>());
        Engine.SetField(manager, "m_chartboost", Child("ChartboostProvider", prefab, false).AddComponent<ChartboostProvider>());
        Engine.SetField(manager, "m_fyber", Child("UnityADSManager", prefab, false).AddComponent<UnityADSManager>());
        return prefab;
    }

    public static GameObject LocalizationPrefab()
    {
        GameObject prefab = Prefab<LocalizationManager>();
        var manager = prefab.GetComponent<LocalizationManager>();
        // Localization.xml is read from the program's base directory while the prefab is built, so
        // a missing file throws here, before any frame runs.
        string strings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization.xml"));
        Engine.SetField(manager, "localizationFile", new TextAsset(strings));
        Engine.SetField(manager, "trySystemLanguageAsDefault", true);
        Engine.SetField(manager, "saveLanguage", true);
        return prefab;
    }

    public static TextLocalization LocalizedText(string name, GameObject parent, string textId)
    {
        GameObject textObject = Child(name, parent);
        // The text id is written into the Text first, and the TextLocalization goes on the same
        // object; the returned TextLocalization is what the dialog fields hold.
        textObject.AddComponent<Text>().text = textId;
        return textObject.AddComponent<TextLocalization>();
    }

    public static GameObject DialogsPrefab()
    {
        GameObject prefab = Prefab<DialogManager>();
        // Both dialogs start inactive under the prefab, and m_dialogs lists them in this order, so
        // a type lookup finds the confirm dialog before the level-fail one.
        GameObject confirmObject = Child("DialogActionConfirm", prefab, false);
        var confirm = confirmObject.AddComponent<DialogActionConfirm>();
        Engine.SetField(confirm, "m_message", LocalizedText("Message", confirmObject, string.Empty));
        Engine.SetField(confirm, "m_confirmButtonText", LocalizedText("ConfirmButton", confirmObject, "ID_OK"));
        GameObject levelFailObject = Child("DialogLevelFail", prefab, false);
        var levelFail = levelFailObject.AddComponent<DialogLevelFail>();
        // m_textLivesCount is a public field, so it is assigned directly rather than through
        // Engine.SetField.
        levelFail.m_textLivesCount = Child("LivesCount", levelFailObject).AddComponent<Text>();
        Engine.SetField(prefab.GetComponent<DialogManager>(), "m_dialogs", new DialogBase[] { confirm, levelFail });
        return prefab;
    }

    public static GameObject GlobalTokensPrefab()
    {
        GameObject prefab = Prefab<TextTokenManager>();
        // Sets the private m_isGlobal, which Awake reads to publish this manager as GlobalInsance.
        Engine.SetField(prefab.GetComponent<TextTokenManager>(), "m_isGlobal", true);
        return prefab;
    }

    public static GameObject[] ManagerPrefabs()
    {
        // Each call builds a fresh set of prefabs, so calling it twice makes a second set.
        return new[]
        {
            Prefab<AnalyticsManager>(), Prefab<AchievementsManager>(), AdvertisingPrefab(), Prefab<PaymentManager>(),
            LocalizationPrefab(), DialogsPrefab(), GlobalTokensPrefab()
        };
    }

    public static Splash CreateSplash(GameObject canvas)
    {
        GameObject splashObject = Child("Splash", canvas);
        var splash = splashObject.AddComponent<Splash>();
        Engine.SetField(splash, "m_splash4x3", CreateSprite("Splash 4:3", 4, 3));
        Engine.SetField(splash, "m_splash16x9", CreateSprite("Splash 16:9", 16, 9));
        Engine.SetField(splash, "m_targetImage", Child("Image", splashObject).AddComponent<Image>());
        Engine.SetField(splash, "m_targetColor", Child("Color", splashObject).AddComponent<Image>());
        GameObject bar = Child("ProgressBar", splashObject);
        var progressBar = bar.AddComponent<ProgressBarCircle>();
        // The bar's Image sits on the same object as ProgressBarCircle, whose Value setter writes
        // that image's fillAmount.
        Engine.SetField(progressBar, "m_bar", bar.AddComponent<Image>());
        Engine.SetField(splash, "m_progressBar", progressBar);
        Engine.SetField(splash, "m_SKeys", new[] { "splash-key-1", "splash-key-2" });
        var animator = splashObject.AddComponent<Animator>();
        animator.AddState("Idle", 1f);
        // Only Show carries an event: OnAnimComplete at time 0.5, the same value as its second
        // argument; Idle has none.
        animator.AddState("Show", 0.5f, new AnimationEvent { functionName = "OnAnimComplete", time = 0.5f });
        return splash;
    }

    public static LogoLoader CreateLogoLoader(GameObject canvas)
    {
        var logoObject = new GameObject("LogoLoader");
        // AddComponent on an inactive object defers the component's Awake until it is turned on,
        // so gameCanavas, image and background are set by then.
        logoObject.SetActive(false);
        var logoLoader = logoObject.AddComponent<LogoLoader>();
        logoLoader.gameCanavas = canvas;
        logoLoader.image = Child("Logo", logoObject).AddComponent<Image>();
        logoLoader.background = Child("Background", logoObject).AddComponent<Image>();
        return logoLoader;
    }

    /// <summary>
    /// The startup scene: the LogoLoader and the game canvas, with the Splash and the SingletonManager
    /// on it. It starts when it is loaded.
    /// </summary>
    public static Splash Load()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var canvas = new GameObject("GameCanvas");
        // The canvas is turned off before its children are added, so the SingletonManager and the
        // Splash do not wake until something turns it on.
        canvas.SetActive(false);
        // m_singletones is assigned right after AddComponent, which is early enough only because
        // the inactive canvas keeps the component from waking.
        Child("SingletonManager", canvas).AddComponent<SingletonManager>().m_singletones = ManagerPrefabs();
        Splash splash = CreateSplash(canvas);
        // Turning the LogoLoader on last lets it wake only after the canvas and the splash exist.
        CreateLogoLoader(canvas).gameObject.SetActive(true);
        return splash;
    }
}
