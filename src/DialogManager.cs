/*
 * Returns the first dialog in m_dialogs that is a T or derives from it, or null when none matches.
 */
using System.Linq;
using UnityEngine;

public class DialogManager : Singleton<DialogManager, SingletoPolicyCreate>
{
    [SerializeField] private DialogBase[] m_dialogs;

    public T GetDialog<T>() where T : DialogBase
    {
        return m_dialogs.OfType<T>().FirstOrDefault();
    }
}
