/*
 * Shows localized text in a TextMesh or UI.Text on the same object. On first use (Start, the
 * TextID setter or SetMultipleTextIDs), CheckIfInitialized takes the string id from the
 * component's current text, subscribes to the manager's language event and shows the string.
 * SetNewText joins strings with newlines, passes the result through a token resolver when one is
 * available, and writes it through a StringSetter. Resolver and language events then rewrite the
 * text, and OnDestroy removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

namespace TextUtils {
public class TextLocalization : MonoBehaviour {

    /// <summary>
    /// When false, the initial id is empty, and GetString returns an empty value without a warning,
    /// so the text is cleared.
    /// </summary>
    [SerializeField] private bool hasTextId = true;
    [SerializeField] private bool doNotResolveTokens;

    protected string 							stringID;
	protected StringSetter 						m_stringSetter;
	protected TextTokenResolver					m_tokenResolver;

	protected string							m_finalStringValue;
	/// <summary>
	/// Non-null while several ids are shown; a language change then repeats SetMultipleTextIDs
	/// instead of the single-id lookup.
	/// </summary>
	protected string[]							m_stringIDs;

	protected bool								m_isInitialized;

    protected LocalizationManager.LanguageChangedHandler    eventHandlerDelegate;

	protected void OnLanguageChanged( string newLangId ) {
		if ( m_stringIDs != null ) {
			SetMultipleTextIDs( m_stringIDs );
			return;
		}
        LocalizationManager.StringInfo  info = LocalizationManager.Instance.GetString( stringID );
        SetNewText( info );
	}

	protected StringSetter stringSetter {
		get {
			// Lazily picks a TextMesh before a UI.Text; it stays null when neither exists, and
			// CheckIfInitialized then skips all setup.
			if ( m_stringSetter==null ) {
				TextMesh tmesh = gameObject.GetComponent<TextMesh>();
				UnityEngine.UI.Text uiText;
				if ( tmesh != null ) {
					m_stringSetter = new TextMeshSetter( tmesh );
				} else if ( ( uiText= gameObject.GetComponent<UnityEngine.UI.Text>() )!=null ) {
					m_stringSetter = new UITextSetter( uiText );
				} else {
					Debug.LogWarning( "TextLocalizatro failed! Can't find any text component for object " + gameObject.name );
				}
			}
			return m_stringSetter;
		}
	}

	private void CheckIfInitialized() {
		if ( m_isInitialized ) {
			return;
		}
		if ( stringSetter != null ) {
			// The id is read from the component only while none has been set; the TextID setter
			// calls this first and replaces the id afterwards.
			if ( stringID==null ) {
                if( hasTextId )
				    stringID	    = stringSetter.GetText();
                else
                    stringID = string.Empty;
			}

			eventHandlerDelegate	= OnLanguageChanged;
			LocalizationManager lm  = LocalizationManager.Instance;
			lm.langugeChanged	    += eventHandlerDelegate;
			
			LocalizationManager.StringInfo info = lm.GetString( stringID );
			SetNewText( info );
		}

		// Set even when no text component was found, so setup is never retried.
		m_isInitialized = true;
	}
	// Use this for initialization
	private void Start () {
		CheckIfInitialized();
	}

	private void OnDestroy() {
		if ( m_tokenResolver != null ) {
			m_tokenResolver.onProcessedStringChanged -= OnTokenResolverStringChanged;
		}
        // Skipped while LocalizationManager.IsQuiting is true, so the manager is not fetched
        // during shutdown.
        if ( eventHandlerDelegate != null && !LocalizationManager.IsQuiting ) {
            LocalizationManager instance = LocalizationManager.Instance;
            if (instance != null)
                instance.langugeChanged -= eventHandlerDelegate;
        }
    }

	public string TextID {
		get { return stringID; }
		set {
			CheckIfInitialized();
			stringID=value.Trim();
			m_stringIDs = null;
			LocalizationManager.StringInfo info = LocalizationManager.Instance.GetString( stringID );
			SetNewText( info );
		}
	}

	// Multiple ids per TextLocalization instance!
	public void SetMultipleTextIDs( params string[] textIds ) {
		CheckIfInitialized();
		// Cleared, as the text shows several ids; a later language change looks them all up again.
		stringID="";
		// Ids are stored untrimmed and trimmed again at each lookup.
		m_stringIDs = textIds;
		List< LocalizationManager.StringInfo > infos = new List<LocalizationManager.StringInfo>();
		foreach ( string id in textIds ) {
			infos.Add( LocalizationManager.Instance.GetString(id.Trim()) );
		}
		SetNewText( infos.ToArray() );
	}

	// Gives total string value (all strings concatenated with \n ).
	public string stringValue {
		get { return m_finalStringValue; }
	}

	// Asks to replace strings (in TextMesh or UI.Text components)..
	// There may be multiple strings passed! (so they will be concatenated into single string display).
	private void SetNewText(params LocalizationManager.StringInfo[] strInfos) {
		// The old resolver is detached first so that its later change events cannot overwrite the
		// new text.
		if ( m_tokenResolver != null ) {
			m_tokenResolver.onProcessedStringChanged -= OnTokenResolverStringChanged;
			m_tokenResolver = null;
		}
		m_finalStringValue = string.Empty;
		// Two values "A" and "B" give "A" + Environment.NewLine + "B"; a single value gets no
		// separator.
		for( int num=0; num<strInfos.Length; ++num ) {
			m_finalStringValue += strInfos[num].stringValue;
			if ( num< ( strInfos.Length-1 ) ) {
				m_finalStringValue += Environment.NewLine;
			}
		}
        if(!doNotResolveTokens)
        {
            TextTokenManager tokenManager;
            var gameObjectTM = gameObject.GetComponent<TextTokenManager>();
            // Uses Unity's object-to-bool test, so a TextTokenManager on this object takes
            // precedence over the global instance.
            if (!gameObjectTM)
                tokenManager = TextTokenManager.GlobalInsance;
            else
                tokenManager = gameObjectTM;
            
            if ( tokenManager != null ) {
                // The resolver keeps this string and later reports replacements through
                // onProcessedStringChanged.
                m_tokenResolver = tokenManager.ResolverForString( m_finalStringValue );
                m_finalStringValue = m_tokenResolver.GetProcessedString();
                m_tokenResolver.onProcessedStringChanged += OnTokenResolverStringChanged;
            }
        }
		stringSetter.SetText( m_finalStringValue );
	}

	protected void OnTokenResolverStringChanged( string newStringValue ) {
		// Stores the resolver's newest string so that stringValue matches what is displayed.
		m_finalStringValue = newStringValue;
		stringSetter.SetText( m_finalStringValue );
	}

	// internal interface to make a difference between TextMesh component and UI.Text
	protected interface StringSetter {
		void 	SetText( string text );
		string  GetText();
	}

	protected class TextMeshSetter : StringSetter {
		protected TextMesh textMesh;

		public TextMeshSetter( TextMesh textMesh ) {
			this.textMesh = textMesh;
		}

		void	StringSetter.SetText( string text ) {
			textMesh.text = text;
		}

		string 	StringSetter.GetText () {
			return textMesh.text;
		}
	}
	
	protected class UITextSetter : StringSetter {
		protected UnityEngine.UI.Text uiText;

		public UITextSetter( UnityEngine.UI.Text uiText ) {
			this.uiText = uiText;
		}

		void StringSetter.SetText( string text ) {
			uiText.text = text;
		}
		
		string 	StringSetter.GetText () {
			return uiText.text;
		}
	}
}

}
