/*
 * A press hides the top window and asks for confirmation. Confirming saves arrows and prefs and
 * then loads the menu. Declining re-enables the button and shows the window again.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonMenuGameOver : BasicButton
{
public override void OnButtonPress (){
buttonEnabled = false;
StartCoroutine(ActionWithAd());
}
public virtual IEnumerator ActionWithAd (){
// The current window stays hidden while the confirm panel is shown, and ShowTopWindow restores it
// if the player declines.
PanelManager.GetInstance().HideTopWindow();
PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel",Localization.ins.GetLabel("PAUSE_MAINMENU"));
while(PanelManager.GetInstance().GetConfirmStatus() == -1){yield return null;
};
if(PanelManager.GetInstance().GetConfirmStatus() == 1){
PanelManager.GetInstance().Reset();
GameManager.GetInstance().isFirstRun = 0;
BackgroundManager  backgroundManager = ((BackgroundManager)(GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))));
backgroundManager.RemoveAmbient();
GameManager.GetInstance().SaveArrows();
GameManager.GetInstance().SavePrefs();
GameManager.GetInstance().LoadLevel("_menu");
}else{
buttonEnabled = true;
PanelManager.GetInstance().ShowTopWindow();
}
}
}
