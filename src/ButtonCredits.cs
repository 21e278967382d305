/*
 * Opens the CreditsPanel on press, unless a confirm panel is currently active.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonCredits : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive())
PanelManager.GetInstance().ShowPanel("CreditsPanel");
}
}
