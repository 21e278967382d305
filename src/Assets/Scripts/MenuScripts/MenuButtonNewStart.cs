/*
 * Acts only in the MENU game state. It disables the button and calls NewGame on the MenuScript
 * component of the object named MenuScript.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuButtonNewStart : MenuButtonBase
{
	public MenuButtonNewStart()
	{
	}

	public override void OnButtonPress ()
	{
		// don't allow button presses
		if (GameManager.GetInstance().State == GameManager.GameState.MENU) {
			buttonEnabled = false;

			GameObject _menu = GameObject.Find("MenuScript");
			MenuScript _script = (MenuScript) _menu.GetComponent(typeof(MenuScript));

			_script.NewGame();
		}
	}
}
