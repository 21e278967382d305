/*
 * An arrow-upgrade button that asks for confirmation in a coroutine, then calls
 * NewShopPanel.UpgradeArrow through a callback set in Awake, and hides itself once the upgrade
 * succeeds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ButtonUpgradeArrowsNew : BasicButton
{
	public ArrowTypes type = ArrowTypes.normal;
	public int price;
	public Transform priceLabel;
	
	public override void Awake()
	{
		base.Awake();
		
		tk2dTextMesh priceLabelMesh = (tk2dTextMesh)priceLabel.GetComponent(typeof(tk2dTextMesh));
		
		priceLabelMesh.text = price.ToString("N0");
		priceLabelMesh.Commit();
		
		NewShopPanel panel = (NewShopPanel)FindObjectOfType(typeof(NewShopPanel));
		
		base.SetCallback(new BooCallable(() => (object)panel.UpgradeArrow(type, price)));
	}

	public override void Start()
	{
		base.Start();
		// Status 1 marks this arrow type as already upgraded, so the button starts hidden.
		if(GameManager.GetInstance().arrowUpgradeStatus[(int)type] == 1)
			this.gameObject.SetActive(false);
	}
	
	
	public override void OnButtonPress()
	{
		// Presses are ignored while a confirm panel is up, so a second coroutine is not started
		// over the first.
		if(PanelManager.GetInstance().IsConfirmPanelActive() == false)
			StartCoroutine(UprgadeWithHelp());
	}
	
	public virtual System.Collections.IEnumerator UprgadeWithHelp()
	{
		string[] panelNames = new string[]{
			"ConfirmUpgrNormal",
			"ConfirmUpgrDouble",
			"ConfirmUpgrFire",
			"ConfirmUpgrMetal",
			"ConfirmUpgrHeavy"};
			
		// Indexed by the enum value, so type must map to 0 through 4.
		PanelManager.GetInstance().ShowConfirmPanelWithMask(panelNames[(int)type]);
		
		// Status -1 means no answer yet; the loop yields one frame at a time until the player
		// picks.
		while(PanelManager.GetInstance().GetConfirmStatus() == -1)//Waiting for confirmation
		{
			yield return null;
		}
		
		if(PanelManager.GetInstance().GetConfirmStatus() == 1)
		{
			if(callbackFn != null)
			{
				// Only a true result from UpgradeArrow disables the button, tints the parent
				// sprite green and deactivates this object.
				if(Boo.Lang.Runtime.RuntimeServices.ToBool(callbackFn.Call(new object[]{type, price})))
				{
					buttonEnabled = false;
					tk2dBaseSprite itemBase = (tk2dBaseSprite)transform.parent.gameObject.GetComponent(typeof(tk2dBaseSprite));
					if(itemBase != null)
						itemBase.color = new Color(0, 1, 0, 1);
					
					this.gameObject.SetActive(false);
				}
			}
		}
		 
	}
	
	
}
