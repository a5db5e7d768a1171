using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new start of the application: an empty scene, no saved data, the log captured.
/// </summary>
public abstract class EngineTest : IDisposable
{
    private static readonly string s_streamingAssets = Application.streamingAssetsPath;
    private readonly TextWriter m_console = Console.Out;
    private readonly StringWriter m_log = new StringWriter();

    protected EngineTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "PlayerPrefs-tests.json");
        Engine.Reset();
        Application.streamingAssetsPath = s_streamingAssets;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        GameManager.IsPremium = false;
        GameManager.Instance.CurrentLocation = new Location(0);
        typeof(SingletonManager).GetField("s_isInstantiated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Console.SetOut(m_log);
    }

    protected string Log { get { return m_log.ToString(); } }

    protected static T Spawn<T>(GameObject prefab) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
    }

    protected static T Spawn<T>() where T : Component
    {
        return Spawn<T>(StartupScene.Prefab<T>());
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        Engine.Reset();
    }
}
