/*
 * A press removes the topmost panel through the PanelManager.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonCoinShopBack : BasicButton
{
public override void OnButtonPress (){
PanelManager.GetInstance().RemovePanel();
}
}
