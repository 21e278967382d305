/*
 * Logs a main_help_click event on every press, then opens the MainMenuHelpPanel only if no confirm
 * panel is active.
 */
using UnityEngine;
using System.Collections.Generic;[System.Serializable]
public class ButtonHelpScreens : BasicButton
{
public override void OnButtonPress (){
FlurryAndroid.logEvent("main_help_click",false);
if(!PanelManager.GetInstance().IsConfirmPanelActive())
PanelManager.GetInstance().ShowPanel("MainMenuHelpPanel");
}
}
