/*
 * A store button for one coin pack: on wake it writes its pack size into a text label, and on
 * press it logs two analytics events through FlurryAndroid and then asks Monetization to buy the
 * pack named by storeItemId.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ButtonBuyCoins : BasicButton
{
	public int amount;
	public string storeItemId;
	public Transform amountLabel;
	
	public override void Awake()
	{
		base.Awake();
		
		tk2dTextMesh amountLabelMesh = (tk2dTextMesh)amountLabel.GetComponent(typeof(tk2dTextMesh));
		
		// The "N0" format adds group separators and no decimals, so 12000 shows as "12,000" under
		// an English culture.
		amountLabelMesh.text = amount.ToString("N0");
		amountLabelMesh.Commit();
		
	}
	
	override public void OnButtonPress()
	{
		
		// FLURRY LOGGING
		
		// COINS CLICK FEEDBACK
		Dictionary<string,string> coinEventParams = new Dictionary<string,string>();
		
		coinEventParams.Add("Coin pack", storeItemId);
		// dayCount is shifted by one, so the first day is reported as 1.
		coinEventParams.Add("Nap: ",(GameManager.GetInstance().dayCount+1).ToString());
		FlurryAndroid.logEvent("coin_click", coinEventParams, false);
				
		// INDIVIDUAL COINS FEEDBACK
		string coinsEventId;
		
		// Takes the last two characters of the id, so an id ending in "05" gives "coin_click05";
		// an id shorter than two characters throws.
		coinsEventId = "coin_click" + storeItemId.Substring(storeItemId.Length - 2);
		
		Dictionary<string,string> indivCoinEventParams = new Dictionary<string,string>();
		
		indivCoinEventParams.Add("Nap: ",(GameManager.GetInstance().dayCount+1).ToString());
		indivCoinEventParams.Add("Coins: ",GameManager.GetInstance().amountOfCoins.ToString());
		
		FlurryAndroid.logEvent(coinsEventId, indivCoinEventParams, false);
		
		// ACTUAL PURCHASE
		
		Monetization.GetInstance().BuyCoins(storeItemId);
		
	}
	
	public override void ButtonClickSound()
    {
		GameAudioManager.GetInstance().PlaySound("COINPACK_PURCHASED", false);
    }  
}
