/*
 * Level-fail dialog that shows the player's remaining lives; opening and closing just defer to
 * DialogBase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelFail : DialogBase
{
	public Text m_textLivesCount;

	/// <summary>
	/// The label only changes when this is called, so call it again after the lives count changes.
	/// </summary>
	public void UpdateData()
	{
		m_textLivesCount.text = GamePlayer.Instance.GetLivesCount().ToString();
	}

	#region DialogBase implementation

	public override void Open(Action onClose)
	{
		base.Open(onClose);
	}

	public override void Close()
	{
		base.Close();
	}

	#endregion
}
