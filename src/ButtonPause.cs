/*
 * Opens the PausePanel on press, unless the game state is already PAUSED.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonPause : BasicButton
{
public override void OnButtonPress (){
if(GameManager.GetInstance().State != GameManager.GameState.PAUSED)
PanelManager.GetInstance().ShowPanel("PausePanel");
}
}
