/*
 * Back button for the arrow shop. When no confirm panel is up, it has the panel tagged arrowshop
 * recheck arrow amounts, then removes the top panel. DisableButton and EnableButton turn input off
 * or on and fade the sprite.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonArrowShopBack : BasicButton
{
public override void OnButtonPress (){
if(!PanelManager.GetInstance().IsConfirmPanelActive()){
GameObject  overlayPanel = GameObject.FindGameObjectWithTag("arrowshop");
if(overlayPanel != null){
NewShopPanel  newShop = ((NewShopPanel)(overlayPanel.GetComponent(typeof(NewShopPanel))));
newShop.CheckArrowAmounts();
}
PanelManager.GetInstance().RemovePanel();
}
}
public virtual void DisableButton (){
buttonEnabled = false;
Color  color = ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).color;
// A disabled button shows at 40% opacity, and EnableButton restores full alpha.
color.a = 0.4f;
((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).color = color;
}
public virtual void EnableButton (){
buttonEnabled = true;
Color  color = ((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).color;
color.a = 1.0f;
((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).color = color;
}
}
