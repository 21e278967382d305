/*
 * A press disables the button, fades out the AMBIENT_CRICKETS source, clears isFirstRun, advances
 * dayCount by one, saves prefs, resets panels and loads the menu, all with no confirmation.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonMenuWinner : BasicButton
{
public override void OnButtonPress (){
buttonEnabled = false;
GameAudioManager.GetInstance().RemoveSource("AMBIENT_CRICKETS", 1.0f);
GameManager.GetInstance().isFirstRun = 0;
GameManager.GetInstance().dayCount = GameManager.GetInstance().dayCount + 1;
GameManager.GetInstance().SavePrefs();
PanelManager.GetInstance().Reset();
GameManager.GetInstance().LoadLevel("_menu");
}
}
