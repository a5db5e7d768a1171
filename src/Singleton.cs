using UnityEngine;

/// <summary>
/// Policy of Singleton: when the scene has no instance, one is made on a new GameObject.
/// </summary>
public class SingletoPolicyCreate
{
}

/// <summary>
/// A component with one instance: the scene's, or under the Create policy a new one when there is none.
/// </summary>
public class Singleton<T, TPolicy> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static bool IsQuiting { get; private set; }

    public static T Instance
    {
        get
        {
            if (!s_instance)
            {
                s_instance = FindObjectOfType<T>();
            }
            if (!s_instance && typeof(TPolicy) == typeof(SingletoPolicyCreate))
            {
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return s_instance;
        }
    }

    private void OnApplicationQuit()
    {
        IsQuiting = true;
    }
}
