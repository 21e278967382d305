/*
 * Only while the game is PAUSED, a press logs a coin_shop analytics event and opens the
 * CoinShopPanel.
 */
using UnityEngine;
using System.Collections.Generic;[System.Serializable]
public class ButtonCoinshop : BasicButton
{
public override void OnButtonPress (){
if(GameManager.GetInstance().State == GameManager.GameState.PAUSED){
Dictionary<string,string>  analyticsPurchaseParams = new Dictionary<string,string> ();
// The logged value is one more than dayCount, so dayCount 0 is sent as "1".
analyticsPurchaseParams.Add("Nap: ",(GameManager.GetInstance().dayCount + 1).ToString());
analyticsPurchaseParams.Add("Miert_jott_ide: ","shop_button");
FlurryAndroid.logEvent("coin_shop",analyticsPurchaseParams,false);
PanelManager.GetInstance().ShowPanel("CoinShopPanel");
}
}
}
