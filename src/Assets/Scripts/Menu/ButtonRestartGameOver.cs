/*
 * Game-over restart button that asks for no confirmation. A press resets the day, logs a restart
 * event with the day number, counts the restart and removes the panel, which then starts the day.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ButtonRestartGameOver : BasicButton
{
	public ButtonRestartGameOver()
	{
	}

	public override void OnButtonPress ()
	{
		if (PanelManager.GetInstance().IsConfirmPanelActive() == false) {
			buttonEnabled = false;

			GameManager.GetInstance().RestartDay(true);

			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("Nap", (GameManager.GetInstance().dayCount + 1).ToString());
			dict.Add("Honnan?", "GameOver panel");
			FlurryAndroid.logEvent("restart_level", dict, false);

			GameManager.GetInstance().dailyRestarts++;
			PanelManager.GetInstance().RemovePanel(new BooCallable(GameManager.GetInstance().StartTheDay), true);
		}
	}
}
