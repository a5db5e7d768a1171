/*
 * Loads an XML text asset in Awake into per-language maps from string id to StringInfo, then picks
 * a start language and serves lookups. Awake checks the "localizations" root and passes each child
 * element to LoadWorkSheet, which fills localsDict. It then copies the language keys into
 * languagesIDs and calls SetLanguage to choose currentLocalizationSet. SetLanguage,
 * SetNextLanguage and SetPrevLanguage change the current set and index under _lockCurLang, may
 * save the id to PlayerPrefs, and raise langugeChanged after the lock is released. GetString reads
 * under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace TextUtils {
public class LocalizationManager : Singleton<LocalizationManager, SingletoPolicyCreate> {

	// string worksheet info including string values and a description which is always in english in order to make translation easy.
	public class StringInfo {
		protected string	_worksheetName;
		protected string	_strValue;
		protected string	_description;
		/// <summary>
		/// Every StringInfo built in this class carries 1.0f here.
		/// </summary>
		protected float		_scaleMultiplier;

		public StringInfo(string worksheetName, string desciption, string val, float multFactor) {
			_worksheetName	= worksheetName;
			_description	= desciption;
			_strValue		= val;
			_scaleMultiplier= multFactor;
		}

		public string worksheetName {
			get {return _worksheetName;}
		}

		public string stringValue {
			get {return _strValue;}
		}

		public string description {
			get {return _description;}
		}

		public float scaleMultiplier {
			get { return _scaleMultiplier; }
		}
	}

	// What should be done with strings ids - leave them as is or convert to uppercase/lowercase.
	public enum IDSProcessing {
		NoProcessing,// as is
		Uppercase,
		Lowercase,
	};

	// Localization file.
	[SerializeField] protected TextAsset 	localizationFile;

	// Lang setting rules.
	[SerializeField] protected string 		defaultLanguage	= "en";
	/// <summary>
	/// Used only when no saved language applies; the system code is upper case, and it still
	/// matches a lower-case file id because HasLanguage and SetLanguage ignore case.
	/// </summary>
	[SerializeField] protected bool 		trySystemLanguageAsDefault;
	[SerializeField] protected bool 		saveLanguage;	// save language between start/restart between (UnityEngine.PlayerPrefs) settings.
	[SerializeField] private bool 			debugErrorOnDuplicates = true;// show error message when duplicate strings found.

	/// <summary>
	/// Applies only to ids passed to GetString, never to ids stored at load, so with Uppercase the
	/// file's ids must already be upper case to be found.
	/// </summary>
	[SerializeField] private IDSProcessing	idsProcessingMode = IDSProcessing.NoProcessing;

	[SerializeField] private bool 			setDoNotDestroyOnLoad; // If set manager will be moved to new levels.
	/// <summary>
	/// Only "%25" is replaced; other percent escapes stay as they are.
	/// </summary>
	[SerializeField] private bool 			urlDecodeStrings	= true;// try to convert "%25" into "%" (single) replacement.
	[SerializeField] private bool			debugLogLoadedStrings;		// Print Log.Debug All strings as they were loaded (without checking language).

	/// <summary>
	/// Outer key is the language id exactly as written in a sheet's languages attribute; inner key
	/// is the string id.
	/// </summary>
	private Dictionary< string, Dictionary< string, StringInfo > > 	localsDict;// map containing all strings for all languages.

	/// <summary>
	/// Points at one inner dictionary of localsDict, and currentLangNum is that language's index in
	/// languagesIDs; the index stays -1 until Awake's SetLanguage runs.
	/// </summary>
	private Dictionary< string, StringInfo > 						currentLocalizationSet;
	private int 													currentLangNum = -1;

	/// <summary>
	/// Filled in the dictionary's key enumeration order; next/previous cycling and GetLangugeId
	/// indexes follow that order.
	/// </summary>
	private string[] 												languagesIDs;
	public delegate void LanguageChangedHandler ( string langId );
	/// <summary>
	/// Raised after every language switch, including the first one in Awake, with the file's
	/// spelling of the new id.
	/// </summary>
	public event LanguageChangedHandler langugeChanged;

	// Convert current system language into corespondent 2 letters code.
	public static string GetTwoLetterLaguageCode() {
		// Languages not in the switch, and Unknown, fall back to "EN"; all codes are two
		// upper-case letters.
		SystemLanguage sLang = UnityEngine.Application.systemLanguage;
		string ret;
		switch ( sLang ) {
		case SystemLanguage.Afrikaans:	ret = "AF";	break;
		case SystemLanguage.Arabic:			ret = "AR";	break;
		case SystemLanguage.Basque:		ret = "EU";	break;
		case SystemLanguage.Belarusian:	ret = "BE";	break;
		case SystemLanguage.Bulgarian:		ret = "BG";	break;
		case SystemLanguage.Catalan:		ret = "CA";	break;
		case SystemLanguage.Chinese:		ret = "ZH";	break;
		case SystemLanguage.Czech:			ret = "CS";	break;
		case SystemLanguage.Danish:		ret = "DA";	break;
		case SystemLanguage.Dutch:			ret = "NL";	break;
		case SystemLanguage.English:		ret = "EN";	break;
		case SystemLanguage.Estonian:		ret = "ET";	break;
		case SystemLanguage.Faroese:		ret = "FO";	break;
		case SystemLanguage.Finnish:		ret = "FI";	break;
		case SystemLanguage.French:		ret = "FR";	break;
		case SystemLanguage.German:		ret = "DE";	break;
		case SystemLanguage.Greek:			ret = "EL";	break;
		case SystemLanguage.Hebrew:		ret = "IW";	break;
		case SystemLanguage.Hungarian:		ret = "HU";	break;
		case SystemLanguage.Icelandic:		ret = "IS";	break;
		case SystemLanguage.Indonesian:	ret = "IN";	break;
		case SystemLanguage.Italian:		ret = "IT";	break;
		case SystemLanguage.Japanese:		ret = "JA";	break;
		case SystemLanguage.Korean:		ret = "KO";	break;
		case SystemLanguage.Latvian:		ret = "LV";	break;
		case SystemLanguage.Lithuanian:	ret = "LT";	break;
		case SystemLanguage.Norwegian:		ret = "NO";	break;
		case SystemLanguage.Polish:		ret = "PL";	break;
		case SystemLanguage.Portuguese:	ret = "PT";	break;
		case SystemLanguage.Romanian:		ret = "RO";	break;
		case SystemLanguage.Russian:		ret = "RU";	break;
		case SystemLanguage.SerboCroatian:	ret = "SH";	break;
		case SystemLanguage.Slovak:		ret = "SK";	break;
		case SystemLanguage.Slovenian:		ret = "SL";	break;
		case SystemLanguage.Spanish:		ret = "ES";	break;
		case SystemLanguage.Swedish:		ret = "SV";	break;
		case SystemLanguage.Thai:			ret = "TH";	break;
		case SystemLanguage.Turkish:		ret = "TR";	break;
		case SystemLanguage.Ukrainian:		ret = "UK";	break;
		case SystemLanguage.Unknown:		ret = "EN";	break;
		case SystemLanguage.Vietnamese:	ret = "VI";	break;
		default:							ret = "EN";	break;
		}
		return ret;
	}

	// "protected" thread safety lock for this class.
	private static System.Object _lockCurLang = new System.Object();

	// Load single worksheet 
	// Each worksheet contains minimum single language but may containPRECISELY the same languages (2,3,5...).
	private void LoadWorkSheet(XmlNode sheetRoot) {
		// A missing name or languages attribute makes Attributes[...] return null, so reading
		// .Value throws a NullReferenceException.
		if ( !sheetRoot.Name.Equals("sheet") ) {
			throw new XmlException("Incorrect format of localization file!");
		}

		string sName	= sheetRoot.Attributes["name"].Value;
		string langs	= sheetRoot.Attributes["languages"].Value;	// list of "languages" slitted by ","

		// Ids are not trimmed: "en, fr" registers "en" and " fr", and then " fr" is the key a
		// translation must match.
		string[] langIds = langs.Split(',');

		// Init language slots
		foreach ( string s in langIds ) {
			// A language declared by an earlier sheet keeps its dictionary, so several sheets
			// merge into one map per language.
			if ( !localsDict.ContainsKey(s) ) {
				Dictionary< string, StringInfo> langDict = new Dictionary<string, StringInfo>();
				localsDict.Add( s, langDict );
			}
		}

		// Load strings
		foreach ( XmlNode stringNode in sheetRoot.ChildNodes ) {
			// Text, whitespace and comment nodes are skipped; any element other than "string"
			// aborts loading.
			if ( stringNode.NodeType != XmlNodeType.Element ) {
				continue;
			}
			if ( !stringNode.Name.Equals("string") ) {
				throw new XmlException("Incorrect format of localization file!");
			}
			string id			= stringNode.Attributes["id"].Value;
			// A string with an empty id is dropped together with all of its translations.
			if ( id.Length==0 ) {
				continue;
			}

			string description	= stringNode.Attributes["description"].Value;

			foreach ( XmlNode translationNode in stringNode.ChildNodes ) {
				if ( translationNode.NodeType != XmlNodeType.Element ) {
					continue;
				}
				if ( !translationNode.Name.Equals("translation") ) {
					throw new XmlException("Incorrect format of localization file!");
				}
				// The language must already be declared by this sheet or an earlier one, or
				// localsDict[langId] below throws KeyNotFoundException and Awake stops.
				string langId			= translationNode.Attributes["language"].Value;
				string strVal			= translationNode.InnerText;
				if ( urlDecodeStrings ) {
					strVal = strVal.Replace( "%25", "%" );
				}

				StringInfo info = new StringInfo( sName, description, strVal, 1.0f );

				Dictionary< string, StringInfo> langDict = localsDict[langId];

				// Duplicates are only logged; the indexer assignment below keeps the last one
				// loaded, across sheets as well.
				if ( debugErrorOnDuplicates ) {
					if ( langDict.ContainsKey(id) ) {
						Debug.LogError("Localization manager - string duplicate! String id:"+id);
					}
				}
				langDict[id] = info;
				if ( debugLogLoadedStrings ) {
					Debug.Log( "LocalizationManager string loaded. String :" + id + "=" + info.stringValue );
				}
			}
		}
	}

	// Decide language to use on game start up.
	protected string GetStartLanguage() {
		// Priority is the saved PlayerPrefs id, then the system language, then defaultLanguage;
		// the result is not checked here, since Awake tests it with HasLanguage.
		if ( saveLanguage && PlayerPrefs.HasKey("currentLangugeId") ) {
			Debug.Log("GetStartLanguage0 - " + PlayerPrefs.GetString("currentLangugeId"));
			return PlayerPrefs.GetString("currentLangugeId");
		}
		if ( trySystemLanguageAsDefault ) {
			string systemDefLang = GetTwoLetterLaguageCode();
			Debug.Log ("GetStartLanguage1 - " + systemDefLang);
			return systemDefLang;
		}
		Debug.Log ("GetStartLanguage2 - " + defaultLanguage);
		return defaultLanguage;
	}


	/// <summary>
	/// Called only while _lockCurLang is held, and writes the id at the current index.
	/// </summary>
	protected void SaveCurrentLanguageNoLock() {
		if ( saveLanguage ) {
			PlayerPrefs.SetString( "currentLangugeId", languagesIDs[currentLangNum] );
		}
	}

	// Any component can be interested when language changed. Notify them.
	protected void SendChangeNotification() {
		// Called after the lock is released, so handlers run without holding _lockCurLang.
		if ( langugeChanged != null ) {
			langugeChanged( GetCurrentLangugeId() );
		}
	}

	private void Awake() {
		if ( setDoNotDestroyOnLoad ) {
			DontDestroyOnLoad( gameObject );
		}

		XmlDocument doc = new XmlDocument();
		// LoadXml throws XmlException on malformed text before any state is built.
		doc.LoadXml( localizationFile.text  );

		XmlElement root = doc.DocumentElement;

		if ( !root.Name.Equals("localizations") ) {
			throw new XmlException("Incorrect format of localization file!");
		}

		localsDict = new Dictionary< string, Dictionary< string, StringInfo > >();

		// Non-element children are skipped; every element child must be a sheet or LoadWorkSheet
		// throws.
		foreach ( XmlNode node in root.ChildNodes ) {
			if ( node.NodeType == XmlNodeType.Element ) {
				LoadWorkSheet( node );
			}
		}

		// Prepare string ids.
		languagesIDs = new string[localsDict.Keys.Count];
		int num = 0;
		foreach ( string key in localsDict.Keys ) {
			languagesIDs[num++] = key;
		}

		// If the start language is not in the file, defaultLanguage is tried instead; if that is
		// missing too, SetLanguage throws ArgumentException.
		string startLang = GetStartLanguage();
		if ( HasLanguage(startLang) ) {
			SetLanguage( startLang );
		} else {
			SetLanguage( defaultLanguage );
		}
	}

	private void Start () {
	
	}
	
	private void Update () {
	
	}
	public int GetLanguagesCount() {
		// Returns 0 before Awake has built the array.
		if ( languagesIDs==null ) {
			return 0;
		}
		return languagesIDs.Length;
	}

	public string GetLangugeId(int num) {
		return languagesIDs[num];
	}

	public string GetCurrentLangugeId() {
		return languagesIDs[currentLangNum];
	}

	public int GetStringsCount() {
		// Counts only the first language in languagesIDs; other languages can hold a different
		// number of strings.
		return localsDict[languagesIDs[0]].Count;
	}

	public bool HasLanguage(string id) {
		foreach ( string langid in languagesIDs ) {
			// Uses the current culture and ignores case, the same rule SetLanguage uses.
			if ( String.Equals(langid, id, StringComparison.CurrentCultureIgnoreCase) ) {
				return true;
			}
		}
		return false;
	}

	public void SetLanguage(string langId) {
		int num;
		// Stores and saves the file's spelling: with "en" in the file, SetLanguage("EN") saves
		// "en". An id that matches nothing throws an ArgumentException with no message.
		for ( num=0; num<languagesIDs.Length; num++ ) {// Case agnostic contains method.
			if ( String.Equals(languagesIDs[num], langId, StringComparison.CurrentCultureIgnoreCase) ) {
				lock ( _lockCurLang ) {
					currentLocalizationSet = localsDict[languagesIDs[num]];
					currentLangNum = num;
					SaveCurrentLanguageNoLock();
				}
				SendChangeNotification();
				return;
			}
		}
		throw new ArgumentException();
	}

	// Set language from loop at languages list.
	public void SetNextLanguage() {
		lock ( _lockCurLang ) {
			// Wraps around: with three languages, index 2 becomes 0.
			++currentLangNum;
			if ( currentLangNum >= languagesIDs.Length ) {
				currentLangNum = 0;
			}
			currentLocalizationSet = localsDict[languagesIDs[currentLangNum]];
			SaveCurrentLanguageNoLock();
		}
		SendChangeNotification();
	}

	public void SetPrevLanguage() {
		lock ( _lockCurLang ) {
			--currentLangNum;
			if ( currentLangNum < 0 ) {
				// Wraps backward: with three languages, index 0 becomes 2.
				currentLangNum = languagesIDs.Length-1;
			}
			currentLocalizationSet = localsDict[languagesIDs[currentLangNum]];
			SaveCurrentLanguageNoLock();
		}
		SendChangeNotification();
	}

	// main public method to get strings.
	public StringInfo GetString(string stringId, string languageCode /* languageCode can be null (use default language)*/ =""/* current language */) {
		// An empty id returns a StringInfo with an empty value, without a lookup or a warning.
		if ( stringId == String.Empty ) {
			return new StringInfo( string.Empty, "empty string", stringId, 1.0f );
		}

		string str = stringId;
		switch ( idsProcessingMode ) {
		case IDSProcessing.Lowercase: str	= stringId.ToLower(); break;
		case IDSProcessing.Uppercase: str	= stringId.ToUpper(); break;
		}
		StringInfo info = null;
		// A missing key throws KeyNotFoundException, and the empty catch swallows it, leaving info
		// null. An unknown languageCode gives a null langId, so info also stays null. A null or
		// empty languageCode reads from the current set.
		lock ( _lockCurLang ) {
			try {
				if ( !string.IsNullOrEmpty(languageCode) ) {
					string langId = GetLanguageId(languageCode);
					if (!string.IsNullOrEmpty(langId))
						info = localsDict[langId][str];
				} else {
					info = currentLocalizationSet[str];
				}
			} catch {
			}
		}

		// The fallback puts the processed id in as the value, so a missing string shows its id on
		// screen.
		if ( info==null ) {
			Debug.LogWarning("LocalizationManager - string not found! String ID:"+str+" (original string id:" +stringId+").");
			info = new StringInfo("error", "ID Not found", str, 1.0f);
		}

        if (stringId == "ID_GAME_INFO" && HeroCraftSDK.API.Properties.Get("No_Mail", string.Empty)!= string.Empty)
        {
            Debug.Log("info.stringValue = " + info.stringValue);

            var rx = new System.Text.RegularExpressions.Regex(@"\b[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,6}\b");
            var result = rx.Replace(info.stringValue, string.Empty);

            info = new StringInfo(info.worksheetName, info.description, result, info.scaleMultiplier);
        }
        return info;
	}

	// String enumeration delegate - enum all strings in a batch.
	public delegate void EnumStringDelegate( string key, string val );
	// Enumerate key/value pairs of strings. Use it for awkward parsing and so on.
	public void EnumStringsForLanguage( string langId, EnumStringDelegate enumDelegate ) {
		// langId is an exact, case-sensitive key here, unlike SetLanguage; an unknown id throws
		// KeyNotFoundException.
		Dictionary<string, StringInfo> locals = localsDict[langId];
		foreach ( KeyValuePair<string, StringInfo> kv in locals ) {
			enumDelegate( kv.Key, kv.Value.stringValue );
		}
	}

	public bool Initialized {
		// Becomes true as soon as Awake creates localsDict, even if loading then throws partway
		// through.
		get { return localsDict!=null; }
	}

	private string GetLanguageId(string languageCode)
	{
		// Returns the file's spelling of the first case-insensitive match, or null if there is
		// none.
		return languagesIDs.FirstOrDefault(i => i.Equals(languageCode, StringComparison.CurrentCultureIgnoreCase));
	}
}

}
