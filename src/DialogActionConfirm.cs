using TextUtils;
using UnityEngine;

/// <summary>
/// A message with a confirm button, both shown through the localization.
/// </summary>
public class DialogActionConfirm : DialogBase
{
    [SerializeField] private TextLocalization m_message;
    [SerializeField] private TextLocalization m_confirmButtonText;

    public string ConfirmButtonTextId
    {
        get { return m_confirmButtonText.TextID; }
        set { m_confirmButtonText.TextID = value; }
    }

    public string MessageID
    {
        get { return m_message.TextID; }
        set { m_message.TextID = value; }
    }

    public bool CloseOnConfirm { get; set; }

    /// <summary>
    /// The confirm button's click.
    /// </summary>
    public void OnConfirmButtonClick()
    {
        if (CloseOnConfirm)
        {
            Close();
        }
    }
}
