/*
 * Next-day panel restart button. A press hides the top window, shows a confirm panel and polls it
 * until the status leaves -1. Yes resets the day, logs a restart event and removes the panel with
 * StartTheDay as callback. No enables the button again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ButtonRestartNextDay : BasicButton
{
	public ButtonRestartNextDay()
	{
	}

	public override void OnButtonPress ()
	{
		if (PanelManager.GetInstance().IsConfirmPanelActive() == false) {
			buttonEnabled = false;
			StartCoroutine(ActionWithAd());
		}
	}

	public virtual IEnumerator ActionWithAd()
	{
		PanelManager.GetInstance().HideTopWindow();
		PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel", Localization.ins.GetLabel("PAUSE_RESTART"));

		while (PanelManager.GetInstance().GetConfirmStatus() == -1)
			yield return null;

		if (PanelManager.GetInstance().GetConfirmStatus() == 1)
		{
			// User answered yes
			GameManager.GetInstance().RestartDay(true);

			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("Nap", (GameManager.GetInstance().dayCount + 1).ToString());
			dict.Add("Honnan?", "Next day panel");
			FlurryAndroid.logEvent("restart_level", dict, false);

			PanelManager.GetInstance().RemovePanel(new BooCallable(GameManager.GetInstance().StartTheDay), true);
		}
		else
		{
			// User answered no
			buttonEnabled = true;
			// Brings back the window that was hidden before the prompt.
			PanelManager.GetInstance().ShowTopWindow();
		}
	}
}
