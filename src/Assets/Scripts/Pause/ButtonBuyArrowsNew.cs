/*
 * Arrow purchase button for the NewShopPanel. Awake wires a callback that forwards amount, type
 * and price to NewShopPanel.BuySomeArrows, and sets the label to "BUY" and the amount. Pressing
 * it, unless a confirm panel is active, runs a coroutine that may first show that type's help
 * panel and waits until it closes, then fires the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ButtonBuyArrowsNew : BasicButton
{
	public int amount;
	public ArrowTypes type;
	public int price;
	public tk2dTextMesh theLabel;
	
	/// <summary>
	/// Constructor for ButtonBuyArrowsNew.
	/// </summary>
	public ButtonBuyArrowsNew()
		: base()
	{
		type = ArrowTypes.normal;
	}

	/// <summary>
	/// Called at Awake().
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();

		SetCallback(new DelegateCallable((args) => ((NewShopPanel)FindObjectOfType(typeof(NewShopPanel))).BuySomeArrows((int)args[0], (ArrowTypes)args[1], (int)args[2])));
		theLabel.text = "BUY " + amount;
		theLabel.Commit();
	}
	
	/// <summary>
	/// Function to do when the button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		if (PanelManager.GetInstance().IsConfirmPanelActive() == false)
			StartCoroutine(BuyArrowsWithHelp());
	}
	
	public virtual IEnumerator BuyArrowsWithHelp()
    {
		// The int value of type selects the entry; index 0 is empty, so that type skips the help
		// step.
		UnityScript.Lang.Array panelNames = new UnityScript.Lang.Array(new object[] {
			"",
			"help_double_arrow",
			"help_fire_arrow",
			"help_metal_arrow",
			"help_heavy_arrow",
		});
		if ((panelNames[((int) type)] as string) != String.Empty) {
			// The help shows only while this name's stored status is 0; the status is set to 1
			// before the panel opens.
			if (GameManager.GetInstance().GetHelpPanelStatus(RuntimeServices.Coerce(panelNames[(int) type], typeof(string)) as string) == 0) {
				GameManager.GetInstance().SetHelpPanelStatus(RuntimeServices.Coerce(panelNames[(int) type], typeof(string)) as string, 1);
				// Appends "_shop" to the help name, so help_metal_arrow opens
				// help_metal_arrow_shop.
				PanelManager.GetInstance().ShowConfirmPanelWithMask(((string) panelNames[(int) type]) + "_shop");
			
				while (PanelManager.GetInstance().GetConfirmStatus() == -1)
					yield return null;
			}
		}
		
		// Runs once the help panel's status leaves -1, or straight away without one; the argument
		// order matches the casts in the Awake lambda.
		if (callbackFn != null)
			callbackFn.Call(new object[] { amount, type, price });
    }
}
