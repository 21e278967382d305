/*
 * Shop button that buys a life. Awake resolves the disabled sprite id, shows the price and sets
 * the enabled state. A press asks the ArrowShopPanel to add a life for the price and then checks
 * the state again.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonAddLife : BasicButton
{
	public string imageDisabled;
	public int price;
	public tk2dTextMesh theLabel;
	private int disabledId;

	/// <summary>
	/// Constructor for ButtonAddLife.
	/// </summary>
	public ButtonAddLife()
		: base()
	{
		disabledId = -1;
	}
	
	/// <summary>
	/// Called at Awake().
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		
		if (imageDisabled.Length > 0)
			disabledId = baseSprite.GetSpriteIdByName(imageDisabled);
		else
			disabledId = -1;

		theLabel.text = price.ToString("N0");
		theLabel.Commit();

		NeedToDisable();
	}
	
	/// <summary>
	/// Function to do when the button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		ArrowShopPanel _shop = (ArrowShopPanel) FindObjectOfType(typeof(ArrowShopPanel));
		_shop.AddLife(price);

		NeedToDisable();
	}
	
	public virtual void NeedToDisable()
	{
		// The button is enabled only while stolenTreasures is above zero; at 0 it switches to the
		// disabled sprite.
		if (GameManager.GetInstance().stolenTreasures > 0)
		{
			buttonEnabled = true;
			baseSprite.spriteId = normalId;
		}
		else
		{
			buttonEnabled = false;
			baseSprite.spriteId = disabledId;
		}
	}
}
