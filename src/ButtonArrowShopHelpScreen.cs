/*
 * A press opens the NewShopPanel with no state or confirm-panel check.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonArrowShopHelpScreen : BasicButton
{
public override void OnButtonPress (){
PanelManager.GetInstance().ShowPanel("NewShopPanel");
}
}
