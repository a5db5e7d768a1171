using System;
using UnityEngine;

/// <summary>
/// A dialog is shown while it is open; Close runs the onClose given to Open.
/// </summary>
public class DialogBase : MonoBehaviour
{
    private Action m_onClose;

    public virtual void Open(Action onClose = null)
    {
        m_onClose = onClose;
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        Action onClose = m_onClose;
        m_onClose = null;
        if (onClose != null)
        {
            onClose();
        }
    }
}
