/*
 * A shop button that buys the upgrade for one arrow type. Awake writes the price into its label
 * and binds a callback that asks the scene's ArrowShopPanel to upgrade this type at this price.
 * Start shows the bought state if GameManager already records the upgrade. A press opens that
 * type's confirm panel, and a coroutine waits for the answer before it runs the callback.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ButtonUpgradeArrows : BasicSwitch
{
	public ArrowTypes type = ArrowTypes.normal;
	public int price;
	public Transform priceLabel;
	public BasicSwitch weaponIcon;
	
	public override void Start()
	{
		base.Start();
		// A status of 1 means the type is already upgraded, so the button gets the same locked
		// look as after a successful purchase.
		if(GameManager.GetInstance().arrowUpgradeStatus[(int)type] == 1)
		{
			this.SetState(true);
			buttonEnabled = false;
			Destroy(priceLabel.gameObject);
			weaponIcon.SetState(true);
		}			
	}
	
	public override void Awake()
	{
		base.Awake();
		
		tk2dTextMesh priceLabelMesh = (tk2dTextMesh)priceLabel.GetComponent(typeof(tk2dTextMesh));
		
		// "N0" adds group separators and drops decimals; in an en-US culture 12500 shows as
		// "12,500".
		priceLabelMesh.text = price.ToString("N0");
		priceLabelMesh.Commit();
		
		ArrowShopPanel panel = (ArrowShopPanel)FindObjectOfType(typeof(ArrowShopPanel));
		
		base.SetCallback(new BooCallable(() => (object)panel.UpgradeArrow(type, price)));
	}

	public override void OnButtonPress()
	{
		this.SetState(false);
		
		if(PanelManager.GetInstance().IsConfirmPanelActive() == false)
			StartCoroutine(UprgadeWithHelp());
	}
	
	public virtual System.Collections.IEnumerator UprgadeWithHelp()
	{
		// The array is indexed by (int)type, so its order must follow the ArrowTypes values.
		string[] panelNames = new string[]{
			"ConfirmUpgrNormal",
			"ConfirmUpgrDouble",
			"ConfirmUpgrFire",
			"ConfirmUpgrMetal",
			"ConfirmUpgrHeavy"};
			
		PanelManager.GetInstance().ShowConfirmPanelWithMask(panelNames[(int)type]);

		
		// A status of -1 means no answer yet; the coroutine yields one frame per check.
		while(PanelManager.GetInstance().GetConfirmStatus() == -1)//Waiting for confirmation
		{
			yield return null;
		}

		if(PanelManager.GetInstance().GetConfirmStatus() == 1)
		{
			if(callbackFn != null)
			{
				// Boo's truth rules convert the callback's object result; true means the panel
				// accepted the upgrade.
				if(Boo.Lang.Runtime.RuntimeServices.ToBool(callbackFn.Call(new object[]{type, price})))
				{
					buttonEnabled = false;

					Destroy(priceLabel.gameObject);
					
					weaponIcon.SetState(true);
					
					this.SetState(true);
				}
				else
				{
					this.SetState(false);
				}
			}
		}
	}
}
