/*
 * With no confirm panel up, a press disables the button, runs the callback and sets dailyRestarts
 * to 0. It then removes the top panel, passing PanelRemoved, which calls NextDay, as the callback.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonNext : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
buttonEnabled = false;
if(callbackFn != null){
callbackFn.Call(new object[0]);
}
GameManager.GetInstance().dailyRestarts = 0;
PanelManager.GetInstance().RemovePanel(new CallableAction(PanelRemoved), true);
}
}
public virtual void PanelRemoved (){
GameManager.GetInstance().NextDay();
}
/// <summary>
/// Adapts a System.Action to ICallable; Call ignores its arguments and returns null.
/// </summary>
private class CallableAction : Boo.Lang.ICallable
{
private readonly System.Action action;
public CallableAction (System.Action action){
this.action = action;
}
public object Call (object[] args){
action();
return null;
}
}
}
