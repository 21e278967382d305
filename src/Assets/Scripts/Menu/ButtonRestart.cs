/*
 * Pause-menu restart button. A press opens a confirm panel, and a coroutine polls the panel status
 * until it leaves -1. On a yes answer the day is reset, a restart event is logged, the restart is
 * counted and the panel is removed with StartTheDay as callback. On a no answer the button is
 * enabled again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ButtonRestart : BasicButton
{
	public ButtonRestart()
	{
	}

	public override void OnButtonPress ()
	{
		// A press is ignored while a confirm panel is already showing.
		if (PanelManager.GetInstance().IsConfirmPanelActive() == false) {
			buttonEnabled = false;

			StartCoroutine(ActionWithConfirm());
		}
	}

	public virtual IEnumerator ActionWithConfirm()
	{
		PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel", Localization.ins.GetLabel("PAUSE_RESTART"), 240f);

		while (PanelManager.GetInstance().GetConfirmStatus() == -1)
			yield return null;

		if (PanelManager.GetInstance().GetConfirmStatus() == 1)
		{
			// User answered yes
			GameManager.GetInstance().RemoveGarbage();
			GameManager.GetInstance().RestartDay(true);

			Dictionary<string, string> dict = new Dictionary<string, string>();
			// The logged day is one-based, so a dayCount of 0 is sent as "1".
			dict.Add("Nap", (GameManager.GetInstance().dayCount + 1).ToString());
			dict.Add("Honnan?", "Pause menu");
			FlurryAndroid.logEvent("restart_level", dict, false);

			GameManager.GetInstance().dailyRestarts++;
			PanelManager.GetInstance().RemovePanel(new BooCallable(GameManager.GetInstance().StartTheDay), true);
		}
		else
		{
			// User answered no
			buttonEnabled = true;
		}
	}
}
