using System;
using UnityEngine;

/// <summary>
/// Runs, once for each version of the app, the update scripts that carry saved data over.
/// </summary>
public static class UpdateScriptsExecutor
{
    private const string c_lastVersionKey = "UpdateScripts.LastVersion";

    /// <summary>
    /// None yet.
    /// </summary>
    private static readonly Action[] s_updateScripts = new Action[0];

    public static void Run()
    {
        if (PlayerPrefs.GetString(c_lastVersionKey, string.Empty) == Application.version)
        {
            return;
        }

        Debug.Log("Running update scripts for version " + Application.version);
        EnumExt.ForEach(s_updateScripts, script => script());
        PlayerPrefs.SetString(c_lastVersionKey, Application.version);
    }
}
