using System;
using UnityEngine;

[Serializable]
public class MenuButtonNew : MenuButtonBase
{
	public MenuButtonNew()
	{
	}

	public override void OnButtonPress ()
	{
		// don't allow button presses
		if (GameManager.GetInstance().State == GameManager.GameState.MENU) {
			buttonEnabled = false;

			// show parents child buttons
			ShowChildren("menulevel3");
				
			// hide grandparents childs buttons
			HideChildren("menulevel2");
		}
	}
}
