/*
 * Skips the intro: the button disables itself and lets the Intro object's IntroScript report its
 * status if both exist. It then removes the intro music source and loads the _menu level.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonSkipIntro : BasicButton
{
	public ButtonSkipIntro()
	{
	}

	public override void OnButtonPress ()
	{
		buttonEnabled = false;
		GameObject _obj = GameObject.Find("Intro");
		if (_obj != null)
		{
			IntroScript script = (IntroScript)_obj.GetComponent(typeof(IntroScript));
			if (script != null)
				script.ReportStatus();
		}

		GameAudioManager.GetInstance().RemoveSource("INTROMUSIC", 0.8f);

		GameManager.GetInstance().LoadLevel("_menu");
	}
}
