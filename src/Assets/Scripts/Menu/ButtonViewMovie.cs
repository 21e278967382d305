/*
 * Disables the button, removes the menu music source with a 0.8 argument and loads the _cartoon
 * level.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonViewMovie : BasicButton
{
	public ButtonViewMovie()
	{
	}

	public override void OnButtonPress ()
	{
		buttonEnabled = false;
		GameAudioManager.GetInstance().RemoveSource("MENUMUSIC", 0.8f);

		GameManager.GetInstance().LoadLevel("_cartoon");
	}
}
