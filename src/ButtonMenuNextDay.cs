/*
 * Ends the day and returns to the menu after confirmation. The top window is hidden while a
 * confirm panel is polled every frame for an answer. Confirming runs the callback, advances
 * dayCount, adds dailyScore into score, saves and loads the menu. Declining restores the window
 * and re-enables the button.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonMenuNextDay : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
buttonEnabled = false;
StartCoroutine(ActionWithAd());
}
}
public virtual IEnumerator ActionWithAd (){
PanelManager.GetInstance().HideTopWindow();
PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel",Localization.ins.GetLabel("PAUSE_MAINMENU"));
while(PanelManager.GetInstance().GetConfirmStatus() == -1){yield return null;
};
if(PanelManager.GetInstance().GetConfirmStatus() == 1){
// The callback runs before the panels are reset.
if(callbackFn != null)
callbackFn.Call(new object[0]);
string  placementNumber = (GameManager.GetInstance().dayCount >= 12) ? "13-40" : (GameManager.GetInstance().dayCount + 1).ToString();
string  placement = "level" + placementNumber + "_finish_screen";
PanelManager.GetInstance().Reset();
GameManager.GetInstance().isFirstRun = 0;
BackgroundManager  backgroundManager = ((BackgroundManager)(GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))));
backgroundManager.RemoveAmbient();
// For example, dayCount 4, score 100 and dailyScore 30 become dayCount 5 and score 130.
GameManager.GetInstance().dayCount = GameManager.GetInstance().dayCount + 1;
GameManager.GetInstance().score = GameManager.GetInstance().score + GameManager.GetInstance().dailyScore;
GameManager.GetInstance().SaveArrows();
GameManager.GetInstance().SavePrefs();
GameManager.GetInstance().LoadLevel("_menu");
}else{
buttonEnabled = true;
PanelManager.GetInstance().ShowTopWindow();
}
}
}
