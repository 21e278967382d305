/*
 * Grants coins with no purchase when pressed, then refreshes the coin label of a scene object
 * tagged "coinshop" if one exists.
 */
using UnityEngine;

[System.Serializable]
public class ButtonInstantCoins : BasicButton
{
	public int amount;
	
	override public void OnButtonPress()
	{
		
		GameManager.GetInstance().AddCoins(amount);
		
		GameObject shopPanel = GameObject.FindGameObjectWithTag("coinshop");
		
		if(shopPanel != null)
		{
			CoinShopPanel panel = (CoinShopPanel)shopPanel.GetComponent(typeof(CoinShopPanel));
			panel.UpdateCoinsLabel();
		}
					
	}
	
	public override void ButtonClickSound()
    {
		GameAudioManager.GetInstance().PlaySound("COINPACK_PURCHASED", false);
    }	
}
