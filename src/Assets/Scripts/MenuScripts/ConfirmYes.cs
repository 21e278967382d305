/*
 * Disables the button and hides the confirm panel, passing 1 as the yes answer.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfirmYes : BasicButton
{
	public ConfirmYes()
	{
	}

	public override void OnButtonPress ()
	{
		buttonEnabled = false;
		PanelManager.GetInstance().HideConfirmPanel(1);
	}
}
