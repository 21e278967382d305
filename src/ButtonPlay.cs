/*
 * The button stays visible only when dayCount and stolenTreasures are both 0; otherwise Awake
 * hides it and calls ShowChildren("menulevel2"). In the MENU state a press hides the button and
 * calls ContinueGame.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonPlay : MenuButtonBase
{
public override void Awake (){
base.Awake();
if(GameManager.GetInstance().dayCount == 0 && GameManager.GetInstance().stolenTreasures == 0)
return;
gameObject.SetActive(false);
ShowChildren("menulevel2");
}
public override void OnButtonPress (){
if(GameManager.GetInstance().State == GameManager.GameState.MENU){
buttonEnabled = false;
HideButton();
MenuScript  mainMenu = ((MenuScript)(GameObject.Find("MenuScript").GetComponent(typeof(MenuScript))));
mainMenu.ContinueGame();
}
}
}
