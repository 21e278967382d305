using System;
using UnityEngine;

[Serializable]
public class ButtonAddFliesNew : BasicButton
{
	public string imageDisabled;
	public int price;
	public tk2dTextMesh theLabel;
	private int disabledId;

	/// <summary>
	/// Constructor for ButtonAddFliesNew.
	/// </summary>
	public ButtonAddFliesNew()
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

		// imageDisabled must not be null. An empty name leaves disabledId at -1.
		if (imageDisabled.Length > 0)
			disabledId = baseSprite.GetSpriteIdByName(imageDisabled);
		else
			disabledId = -1;
		
		// "N0" adds group separators and no decimals. For example, 1500 shows as "1,500" under
		// en-US.
		theLabel.text = price.ToString("N0");
		theLabel.Commit();
	}
	
	/// <summary>
	/// Function to do when the button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		NewShopPanel _shop = (NewShopPanel) FindObjectOfType(typeof(NewShopPanel));
		// A NewShopPanel must exist in the scene when pressed.
		_shop.AddSomeFlies(price);
	}
}
