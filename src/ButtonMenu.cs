/*
 * Returns to the main menu after confirmation. A press with no confirm panel up disables the
 * button and starts a coroutine. That coroutine shows a confirm panel and polls it every frame
 * until it gets an answer.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonMenu : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
buttonEnabled = false;
StartCoroutine(ActionWithConfirm());
}
}
public virtual IEnumerator ActionWithConfirm (){
PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel",Localization.ins.GetLabel("PAUSE_MAINMENU"),240.0f);
while(PanelManager.GetInstance().GetConfirmStatus() == -1){yield return null;
};
if(PanelManager.GetInstance().GetConfirmStatus() == 1){
PanelManager.GetInstance().Reset();
GameManager.GetInstance().isFirstRun = 0;
BackgroundManager  backgroundManager = ((BackgroundManager)(GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))));
backgroundManager.RemoveAmbient();
GameAudioManager.GetInstance().RemoveSource("BOSS_FIGHT", 0.8f);
GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 0.8f);
GameManager.GetInstance().LoadLevel("_menu");
}else{
buttonEnabled = true;
}
}
}
