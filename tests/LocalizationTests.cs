/*
 * Exercises the localization manager and localized text components against an inline XML sheet or
 * the prefab's own file. The tests cover how the start language is picked, how the file is parsed,
 * how languages are switched and announced, how strings are looked up, and how text tokens are
 * filled in. Each test gets a fresh manager from StartManager, which writes serialized fields onto
 * the prefab before spawning it, so those values are in place when the manager starts. The
 * process-wide UI culture is always put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using HeroCraftSDK.API;
using TextUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest
{
    /// <summary>
    /// Sheet with three languages where only en and ru have translations; ID_SALE appears twice so
    /// duplicate handling can be checked, and its second entry holds percent sequences to show
    /// which ones are turned into characters.
    /// </summary>
    private const string c_strings = @"<localizations><sheet name='Test' languages='en,ru,de'>
<string id='ID_TOKENS' description='d'><translation language='en'>{a} and {b}</translation><translation language='ru'>{a} и {b}</translation></string>
<string id='ID_SALE' description='d'><translation language='en'>first</translation></string>
<string id='ID_SALE' description='d'><translation language='en'>50%25 off, %20 kept</translation></string>
</sheet></localizations>";

    /// <summary>
    /// Token provider that reports its counter for any token id and, on Increment, notifies its
    /// listeners that {b} changed, so the test drives a re-render by hand.
    /// </summary>
    private class CounterProvider : TextTokenDataProvider
    {
        /// <summary>
        /// Combined delegate of every subscribed listener; the token id given on subscribe and
        /// unsubscribe is ignored.
        /// </summary>
        private OnTokenChangedDelegate m_listener;

        public int Value { get; private set; }

        public void Increment()
        {
            Value++;
            // The id raised is fixed to {b}, the only token this provider is registered for in
            // these tests.
            m_listener("{b}");
        }

        public override string GetTokenValue(string tokenId)
        {
            return Value.ToString();
        }

        public override void SubscribeOnTokenChanged(OnTokenChangedDelegate listener, string tokenId)
        {
            m_listener += listener;
        }

        public override void UnsubscribeOnTokenChanged(OnTokenChangedDelegate listener, string tokenId)
        {
            m_listener -= listener;
        }
    }

    /// <summary>
    /// Fields are set by reflection on the prefab before Spawn, so the manager reads them when it
    /// starts. The localization file is replaced only when strings is given; otherwise the prefab's
    /// own file is used.
    /// </summary>
    private static LocalizationManager StartManager(string strings = null, bool systemLanguage = false, bool saveLanguage = true)
    {
        GameObject prefab = StartupScene.LocalizationPrefab();
        var manager = prefab.GetComponent<LocalizationManager>();
        if (strings != null)
            Engine.SetField(manager, "localizationFile", new TextAsset(strings));
        Engine.SetField(manager, "trySystemLanguageAsDefault", systemLanguage);
        Engine.SetField(manager, "saveLanguage", saveLanguage);
        return Spawn<LocalizationManager>(prefab);
    }

    /// <summary>
    /// Builds a localized UI text under a new screen object and steps one frame so its start-up
    /// lookup has filled the Text before it is returned.
    /// </summary>
    private static TextLocalization LocalizedText(string textId)
    {
        TextLocalization text = StartupScene.LocalizedText("Text", new GameObject("Screen"), textId);
        Engine.Frame();
        return text;
    }

    [Fact]
    public void StartLanguageIsTheSavedChoiceElseTheSystemOneElseTheDefault()
    {
        // The UI culture is global to the process, so it is saved here and restored in finally
        // even when an assertion fails.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            // With system language on and saving off, a ru-RU culture makes ru the start language.
            Assert.Equal("ru", StartManager(null, true, false).GetCurrentLangugeId());
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            // A de-DE culture does not pick de here; the start language falls back to en.
            Assert.Equal("en", StartManager(null, true, false).GetCurrentLangugeId());
            // Once saveLanguage is on, a stored choice outranks the de-DE culture.
            PlayerPrefs.SetString("currentLangugeId", "ru");
            Assert.Equal("ru", StartManager(null, true).GetCurrentLangugeId());
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void FileIsLoadedWithTheLaterDuplicateKeptAndAnotherFormatRefused()
    {
        LocalizationManager manager = StartManager(c_strings);
        // The duplicate is logged, and the assertion below shows that the later ID_SALE entry
        // replaced the first.
        Assert.Contains("string duplicate! String id:ID_SALE", Log);
        // %25 becomes % while %20 is left as written.
        Assert.Equal("50% off, %20 kept", manager.GetString("ID_SALE").stringValue);
        var strings = new List<string>();
        // Enumerating ru yields only ids that have a ru translation, so the English-only ID_SALE
        // is absent.
        manager.EnumStringsForLanguage("ru", (id, value) => strings.Add(id + "=" + value));
        Assert.Equal(new[] { "ID_TOKENS={a} и {b}" }, strings);

        // A root element other than localizations makes loading fail: the manager stays
        // uninitialized and logs an XmlException.
        Assert.False(StartManager("<strings/>").Initialized);
        Assert.Contains("XmlException: Incorrect format of localization file!", Log);
    }

    [Fact]
    public void LanguagesAreSetByCodeOrInTurnSavedAndAnnounced()
    {
        LocalizationManager manager = StartManager(c_strings);
        var changes = new List<string>();
        manager.langugeChanged += id => changes.Add(id);

        // The code is matched regardless of case, and the event reports the lower-case id.
        manager.SetLanguage("RU");
        // A language missing from the sheet throws and raises no event, so the recorded changes
        // skip it.
        Assert.Throws<ArgumentException>(() => manager.SetLanguage("fr"));
        // Next and previous step through the sheet order en, ru, de and wrap at both ends: from
        // ru, next gives de then en, and previous gives de, ru, then en again.
        manager.SetNextLanguage();
        manager.SetNextLanguage();
        manager.SetPrevLanguage();
        manager.SetPrevLanguage();
        manager.SetPrevLanguage();

        Assert.Equal(new[] { "ru", "de", "en", "de", "ru", "en" }, changes);
        // With saveLanguage left on, the last choice is written to PlayerPrefs under
        // currentLangugeId.
        Assert.Equal("en", PlayerPrefs.GetString("currentLangugeId"));
    }

    [Fact]
    public void StringsComeInTheCurrentOrANamedLanguageAndMissingOnesShowTheirId()
    {
        // The prefab's own file is used here, and the stored en choice fixes the current language.
        PlayerPrefs.SetString("currentLangugeId", "en");
        LocalizationManager manager = StartManager();
        Assert.Equal("OK", manager.GetString("ID_OK").stringValue);
        // A named language overrides the current one for this lookup only and is matched
        // regardless of case; the expected value is written in Cyrillic letters.
        Assert.Equal("ОК", manager.GetString("ID_OK", "RU").stringValue);
        // A missing id comes back as its own text and is logged rather than thrown.
        Assert.Equal("ID_NONE", manager.GetString("ID_NONE").stringValue);
        Assert.Contains("string not found! String ID:ID_NONE", Log);

        // The game-info string carries a contact address until the No_Mail property is set, after
        // which that part is dropped and the text ends right after the colon.
        Assert.Contains("support@example.com", manager.GetString("ID_GAME_INFO").stringValue);
        Properties.Set("No_Mail", "1");
        Assert.Equal("Thank you for playing! Write to us: ", manager.GetString("ID_GAME_INFO").stringValue);
    }

    [Fact]
    public void TextShowsItsIdsAndFollowsTheLanguage()
    {
        PlayerPrefs.SetString("currentLangugeId", "en");
        LocalizationManager manager = StartManager();
        TextLocalization text = LocalizedText("ID_OK");
        Text uiText = text.GetComponent<Text>();
        Assert.Equal("OK", uiText.text);

        // Spaces around an id are tolerated. The text is checked only after the switch to ru,
        // which must re-render every live text.
        text.TextID = " ID_ERROR_NO_OFFERS ";
        manager.SetLanguage("ru");
        Assert.Equal("Сейчас нет доступных предложений. Попробуйте позже.", uiText.text);

        // Several ids are joined with Environment.NewLine, one translation per line.
        text.SetMultipleTextIDs("ID_OK", "ID_OK");
        Assert.Equal("ОК" + Environment.NewLine + "ОК", uiText.text);

        // A TextLocalization on a TextMesh takes the mesh's current text as its id and replaces it
        // on its first frame.
        var textMeshObject = new GameObject("TextMesh");
        textMeshObject.AddComponent<TextMesh>().text = "ID_OK";
        textMeshObject.AddComponent<TextLocalization>();
        Engine.Frame();
        Assert.Equal("ОК", textMeshObject.GetComponent<TextMesh>().text);

        // Switching back re-renders the multi-id text as well, so it keeps its id list rather than
        // its rendered text.
        manager.SetLanguage("en");
        Assert.Equal("OK" + Environment.NewLine + "OK", uiText.text);
    }

    [Fact]
    public void TokensComeFromTheObjectsManagerElseTheGlobalOneAndFollowProviders()
    {
        // Tokens come from a TextTokenManager on the text's own object when one exists, otherwise
        // from the global one spawned here.
        StartManager(c_strings);
        var global = Spawn<TextTokenManager>(StartupScene.GlobalTokensPrefab());
        var provider = new GameObject("Provider").AddComponent<CounterProvider>();
        global.m_tokens.Add(new TokenIdValueDescriptor("{a}", TokenIdValueDescriptor.DataType.DataTypeString, "A"));
        // A provider token is read through GetTokenValue, and the text subscribes to its changes.
        global.m_tokens.Add(new TokenIdValueDescriptor("{b}", TokenIdValueDescriptor.DataType.DataTypeProvider, provider));
        TextLocalization globalText = LocalizedText("ID_TOKENS");
        Assert.Equal("A and 0", globalText.stringValue);
        // Increment raises the change callback, so the shown text updates without another frame.
        provider.Increment();
        Assert.Equal("A and 1", globalText.GetComponent<Text>().text);
        // After the text is destroyed, further changes leave its last rendering untouched.
        UnityEngine.Object.Destroy(globalText.gameObject);
        provider.Increment();
        Assert.Equal("A and 1", globalText.GetComponent<Text>().text);

        // The own manager is added before the first frame, so it is found at start-up. It lacks
        // {b}, which then stays as the raw token instead of falling back to the global manager.
        TextLocalization ownText = StartupScene.LocalizedText("Text", new GameObject("Screen"), "ID_TOKENS");
        ownText.gameObject.AddComponent<TextTokenManager>().m_tokens.Add(new TokenIdValueDescriptor("{a}", TokenIdValueDescriptor.DataType.DataTypeString, "own"));
        Engine.Frame();
        Assert.Equal("own and {b}", ownText.stringValue);
    }
}
