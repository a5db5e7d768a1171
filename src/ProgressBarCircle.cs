using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A round progress bar: the fill of its image shows Value, from 0 to 1.
/// </summary>
public class ProgressBarCircle : MonoBehaviour
{
    [SerializeField] private Image m_bar;

    public float Value
    {
        get { return m_bar.fillAmount; }
        set { m_bar.fillAmount = Mathf.Clamp01(value); }
    }
}
