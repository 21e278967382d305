/*
 * A press forces the spawner's play state to NEXTDAY.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonDebugNextDay : BasicButton
{
public override void OnButtonPress (){
Spawn.GetInstance().currentPlayState = PlayState.NEXTDAY;
}
}
