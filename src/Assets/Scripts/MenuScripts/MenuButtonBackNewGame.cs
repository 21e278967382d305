using System;
using UnityEngine;

[Serializable]
public class MenuButtonBackNewGame : MenuButtonBase
{
	public MenuButtonBackNewGame()
	{
	}

	public override void OnButtonPress ()
	{
		// don't allow button more than once
		if (GameManager.GetInstance().State == GameManager.GameState.MENU) {
			// Children swap only if the button is still enabled. Any press in MENU state then
			// disables it. This undoes MenuButtonNew.
			if (buttonEnabled) {
				// show parents child buttons
				if (gameObject.transform.parent) {
					ShowChildren("menulevel2");
					HideChildren("menulevel3");
				}
			}

			buttonEnabled = false;
		}
	}
}
