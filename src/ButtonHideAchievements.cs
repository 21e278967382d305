/*
 * A press removes the topmost panel through the PanelManager.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonHideAchievements : BasicButton
{
public override void OnButtonPress (){
PanelManager.GetInstance().RemovePanel();
}
}
