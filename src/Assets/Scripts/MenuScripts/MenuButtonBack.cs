using System;
using UnityEngine;

[Serializable]
public class MenuButtonBack : MenuButtonBase
{
	public MenuButtonBack()
	{
	}

	public override void OnButtonPress ()
	{
		// don't allow button more than once
		if (GameManager.GetInstance().State == GameManager.GameState.MENU)
		{
			// Children swap only if the button is still enabled. Any press in MENU state then
			// disables it.
			if (buttonEnabled) {
				// show parents child buttons
				if (gameObject.transform.parent) {
					ShowChildren("menulevel1");
					HideChildren("menulevel2");
				}
			}

			buttonEnabled = false;
		}
	}
}
