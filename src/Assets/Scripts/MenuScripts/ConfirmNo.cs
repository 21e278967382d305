using System;
using UnityEngine;

[Serializable]
public class ConfirmNo : BasicButton
{
	public ConfirmNo()
	{
	}

	public override void OnButtonPress ()
	{
		buttonEnabled = false;
		// A status of 0 makes the waiting coroutines take the no branch.
		PanelManager.GetInstance().HideConfirmPanel(0);
	}

	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// We are in _menu where the menu panel is
			if ((transform.position.y > 300))
			{
				OnButtonPress();
			}
		}
	}
}
