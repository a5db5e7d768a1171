using System.Linq;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    private static DialogManager s_instance;

    [SerializeField] private DialogBase[] m_dialogs;

    public static DialogManager Instance { get { return s_instance; } }

    private void Awake()
    {
        if (s_instance)
        {
            Debug.LogError($"Attempt to initialize singleton {name} second time.");
        }
        else
        {
            s_instance = this;

            DontDestroyOnLoad(gameObject);
        }
    }

    public T GetDialog<T>() where T : DialogBase
    {
        return m_dialogs.OfType<T>().FirstOrDefault();
    }
}
