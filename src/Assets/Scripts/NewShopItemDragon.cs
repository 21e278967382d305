/*
 * A shop list entry for a dragon item whose buy button is a ButtonAddFliesNew. Setup looks up the
 * sprite ids, then shows the normal sprite and the given label. It writes the price into the buy
 * button label and passes it to the button script.
 */
using UnityEngine;

[System.Serializable]
public class NewShopItemDragon : NewShopItem
{
	
	public int price;
	public Transform productBg;
	public Transform productImg;
	private tk2dBaseSprite productBase;
	private int normalProductId;
	private int upgradedProductId;
	public Transform buyButton;
	public Transform buyButtonLabel;
	private tk2dTextMesh buyButtonLabelMesh;
	private ButtonAddFliesNew buttonScript;
	public Transform label;
	private tk2dTextMesh labelMesh;
	public string normalLabel;
	
	public virtual void Awake()
	{
		
	}
	
	public override void Setup(int index, 
		string itemSpriteName, string upgradedItemSpritenName, 
		string normaLabel, int price)
	{
		currentIndex = index;

		productBase = (tk2dBaseSprite)productImg.GetComponent(typeof(tk2dBaseSprite));
		// An empty sprite name stores -1 instead of doing a lookup.
		normalProductId = itemSpriteName.Length > 0 ? productBase.GetSpriteIdByName(itemSpriteName):-1;
		upgradedProductId = upgradedItemSpritenName.Length > 0 ? productBase.GetSpriteIdByName(upgradedItemSpritenName):-1;
		
        labelMesh = (tk2dTextMesh)label.GetComponent(typeof(tk2dTextMesh));
		
		productBase.spriteId = normalProductId;
		labelMesh.text = normaLabel;
		labelMesh.Commit();
		
		buyButtonLabelMesh = (tk2dTextMesh)buyButtonLabel.GetComponent(typeof(tk2dTextMesh));
		buyButtonLabelMesh.text = price.ToString();
		buyButtonLabelMesh.Commit();

		buttonScript = (ButtonAddFliesNew)buyButton.GetComponent(typeof(ButtonAddFliesNew));
        // The index is appended to the button's object name, so "Buy" at index 2 becomes "Buy2".
        buyButton.name += index.ToString();
		buttonScript.price = price;
		
	}
	
	public override void SetAlpha(float alpha)
	{
        // This version only sets the fading flag and leaves all colors unchanged; any alpha below
        // 1 counts as fading.
        if (alpha >= 1) fading = false; else fading = true;

	} 
}
