/*
 * When no confirm panel is up, a press disables the button and closes the top panel. Escape
 * triggers the same only while exactly one window is stacked.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonBackToGame : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
buttonEnabled = false;
PanelManager.GetInstance().RemovePanel();
}
}
public virtual void Update (){
if(Input.GetKeyDown(KeyCode.Escape))
if(PanelManager.GetInstance().GetWindowsStackSize() == 1)
OnButtonPress();
}
}
