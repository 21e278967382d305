/*
 * Unless the game is PAUSED, a press destroys this button's first child object, if it has one, and
 * opens the NewShopPanel.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonArrowShop : BasicButton
{
public override void OnButtonPress (){
if(GameManager.GetInstance().State != GameManager.GameState.PAUSED){
if(transform.childCount > 0)
Destroy(transform.GetChild(0).gameObject);
PanelManager.GetInstance().ShowPanel("NewShopPanel");
}
}
}
