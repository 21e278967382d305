/*
 * When no confirm panel is active, a press logs a moregames_click event labelled by where it
 * happened. The label is Menu in the MENU state, and otherwise the name that matches the topmost
 * panel id.
 */
using UnityEngine;
using System.Collections.Generic;[System.Serializable]
public class ButtonMoreGames : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
string labelStr = null;
if(GameManager.GetInstance().State == GameManager.GameState.MENU)
labelStr = "Menu";
else{
string  panelID = PanelManager.GetInstance().GetTopmostWindowId();
if(panelID != null)
if(panelID == "PausePanel"){
labelStr = "Pause";
}else if(panelID == "NewShopPanel"){
labelStr = "Arrow shop";
}else if(panelID == "CoinShopPanel"){
labelStr = "Coin shop";
}else if(panelID == "AchievementsPanel"){
labelStr = "Achievements";
}
}
// An unrecognized or null panel id leaves the label null, and then no event is logged.
if(labelStr != null){
Dictionary<string,string>  analyticsParams = new Dictionary<string,string> ();
analyticsParams.Add("hely",labelStr);
FlurryAndroid.logEvent("moregames_click",analyticsParams,false);
}
}
}
}
