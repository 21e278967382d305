/*
 * A coin-pack button that logs a click event and then buys through a callback set in Awake instead
 * of calling Monetization directly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ButtonBuyCoinsNew : BasicButton
{
	public int amount;
	public string storeItemId;
	public Transform amountLabel;
	
	public ButtonBuyCoinsNew()
	{
		// Default pack id; NewShopItemCoins.Setup overwrites it with the item's store index.
		this.storeItemId = "coin_pack_a";
	}
	
	public override void Awake()
	{
		base.Awake();
		tk2dTextMesh amountLabelMesh = (tk2dTextMesh)amountLabel.GetComponent(typeof(tk2dTextMesh));
		
		amountLabelMesh.text = amount.ToString("N0");
		amountLabelMesh.Commit();
		
		// The callback takes the store id from its first argument, which OnButtonPress fills with
		// storeItemId, so the id current at press time is used rather than the one at wake.
		base.SetCallback(new DelegateCallable((args) => Monetization.GetInstance().BuyCoins((string)args[0])));
		
	}
	
	override public void OnButtonPress()
	{
		
		// FLURRY LOGGING
		
		// COINS CLICK FEEDBACK
		Dictionary<string,string> coinEventParams = new Dictionary<string,string>();
		
		coinEventParams.Add("Coin pack", storeItemId);
		coinEventParams.Add("Nap: ",(GameManager.GetInstance().dayCount+1).ToString());
		FlurryAndroid.logEvent("coin_click", coinEventParams, false);
		
		// ACTUAL PURCHASE
		
		if(callbackFn != null)
			callbackFn.Call(new object[]{storeItemId});
		
	}
	
	public override void ButtonClickSound()
    {
		GameAudioManager.GetInstance().PlaySound("COINPACK_PURCHASED", false);
    }  
}
