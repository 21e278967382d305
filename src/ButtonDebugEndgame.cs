/*
 * A press sets dayCount to 39 and forces the spawner's play state to NEXTDAY.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonDebugEndgame : BasicButton
{
public override void OnButtonPress (){
GameManager.GetInstance().dayCount = 39;
Spawn.GetInstance().currentPlayState = PlayState.NEXTDAY;
}
}
