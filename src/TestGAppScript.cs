/*
 * Fetches a sheet from a Google Apps Script web endpoint, shows the raw response in a UI Text, and
 * logs each cell after parsing the response as a JSON array of arrays. On WebGL the request runs
 * in page JavaScript, which reports back through SendMessage to a GameObject named GAppScript,
 * calling HandleRequestState and HandleRequestComplete; the coroutine waits until the state
 * reaches 4. On other platforms it uses WWW and reads the text directly.
 */
using System.Collections;
using HeroCraftSDK.API;
using UnityEngine;
using UnityEngine.UI;

public class TestGAppScript : MonoBehaviour
{
    [SerializeField] private Text m_text;

    /// <summary>
    /// The XMLHttpRequest readyState forwarded from JavaScript, where 4 means DONE.
    /// </summary>
    private int m_requestState;
    private string m_requestResponse;

    IEnumerator Start()
    {
        m_requestResponse = string.Empty;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // TEST GET REQUEST THOUGH JS (XMLHTTPRequest)
            m_requestState = 0;
            // SendMessage targets a GameObject named "GAppScript", so the results arrive only if
            // this component sits on an object of that name. At readyState 4 the response is sent
            // before the state, so m_requestResponse is set by the time the loop exits.
            Application.ExternalEval(
            @"
var xmlhttp=new XMLHttpRequest();
xmlhttp.onreadystatechange=function()
	{
		if (xmlhttp.readyState==4)
		{
			u.getUnity().SendMessage(""GAppScript"", ""HandleRequestComplete"", xmlhttp.responseText);
		}
		u.getUnity().SendMessage(""GAppScript"", ""HandleRequestState"", xmlhttp.readyState);
	}
xmlhttp.open(""GET"",""https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec?sheetName=M3LevelConfig"",true);
xmlhttp.send();");
            while (m_requestState != 4)
            {
                yield return null;
            }
        }
        else
        {
            using (var req = new WWW("https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec?sheetName=M3LevelConfig"))
            {
                yield return req;
                m_requestResponse = req.text;
            }
        }

        Debug.Log(m_requestResponse);
        m_text.text = m_requestResponse;
        // An empty response skips parsing. Otherwise the text is expected to be a JSON array of
        // arrays.
        if (!string.IsNullOrEmpty(m_requestResponse))
        {
            var arrays = JsonFx.Json.JsonReader.Deserialize<object[][]>(m_requestResponse);
            for (int i = 0; i < arrays.Length; i++)
            {
                for (int j = 0; j < arrays[i].Length; j++)
                {
                    Debug.Log(arrays[i][j].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Called through SendMessage from the page script.
    /// </summary>
    public void HandleRequestState(int state)
    {
        m_requestState = state;
    }

    public void HandleRequestComplete(string response)
    {
        m_requestResponse = response;
    }
}
