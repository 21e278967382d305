/*
 * A shop list entry for a pack of arrows. Awake caches the sprites for the item, product
 * background, amount background and buy button. Setup caches the product sprite and three text
 * meshes, so it has to run before SetUpgrade or SetAlpha can use them. Setup also shows the normal
 * or upgraded look according to GameManager's upgrade status and fills in the amount and price. It
 * then hands amount, price and type to the buy button's ButtonBuyArrowsNew script. SetAlpha fades
 * every sprite and text of the entry together.
 */
using UnityEngine;

[System.Serializable]
public class NewShopItemArrows : NewShopItem
{
	public ArrowTypes type = ArrowTypes.normal;
	public int amount;
	public int price;
	public Transform productBg;
	private tk2dBaseSprite productBgBase;
	public Transform productImg;
	private tk2dBaseSprite productBase;
	public int normalProductId;
	public int upgradedProductId;
	public Transform buyButton;
	private tk2dBaseSprite buyButtonBase;
	public Transform buyButtonLabel;
	private tk2dTextMesh buyButtonLabelMesh;
	private ButtonBuyArrowsNew buttonScript;
	public Transform label;
	private tk2dTextMesh labelMesh;
	public string normalLabel;
	public string upgradedLabel;
	public Transform amountBg;
	private tk2dBaseSprite amountBgBase;
	public Transform amountLabel;
	private tk2dTextMesh amountLabelMesh;
	private tk2dBaseSprite itemBase;
	
	public virtual void Awake()
	{
		itemBase = (tk2dBaseSprite)transform.GetComponent(typeof(tk2dBaseSprite));
		productBgBase = (tk2dBaseSprite)productBg.GetComponent(typeof(tk2dBaseSprite));
		amountBgBase = (tk2dBaseSprite)amountBg.GetComponent(typeof(tk2dBaseSprite));
		buyButtonBase = (tk2dBaseSprite)buyButton.GetComponent(typeof(tk2dBaseSprite));
		
	}
	
	public override void Setup(int index, ArrowTypes arrowType, 
		string itemSpriteName, string upgradedItemSpritenName, 
		string nLabel, string uLabel, 
		int amount, int price)
	{
		
		// Setup's amount and price parameters hide the fields of the same name, so those fields
		// are left unchanged; only the labels and the button script get the passed numbers.
		currentIndex = index;
		type = arrowType;
		
		productBase = (tk2dBaseSprite)productImg.GetComponent(typeof(tk2dBaseSprite));
		// An empty sprite name skips the lookup and stores -1; the same rule applies to the
		// upgraded name.
		normalProductId = itemSpriteName.Length > 0 ? productBase.GetSpriteIdByName(itemSpriteName):-1;
		upgradedProductId = upgradedItemSpritenName.Length > 0 ? productBase.GetSpriteIdByName(upgradedItemSpritenName):-1;
		
        labelMesh = (tk2dTextMesh)label.GetComponent(typeof(tk2dTextMesh));
		normalLabel = nLabel;
		upgradedLabel = uLabel;
		
		// 0 means not upgraded; any other status picks the upgraded sprite and label.
		if(GameManager.GetInstance().arrowUpgradeStatus[(int)arrowType] == 0)
		{
			productBase.spriteId = normalProductId;
			labelMesh.text = normalLabel;
		}
		else
		{
			productBase.spriteId = upgradedProductId;
			labelMesh.text = upgradedLabel;
		}
		
		// tk2dTextMesh changes appear only after Commit.
		labelMesh.Commit();
		
		amountLabelMesh = (tk2dTextMesh)amountLabel.GetComponent(typeof(tk2dTextMesh));
		amountLabelMesh.text = amount.ToString();
		amountLabelMesh.Commit();
		
		buyButtonLabelMesh = (tk2dTextMesh)buyButtonLabel.GetComponent(typeof(tk2dTextMesh));
		buyButtonLabelMesh.text = price.ToString();
		buyButtonLabelMesh.Commit();

		buttonScript = (ButtonBuyArrowsNew)buyButton.GetComponent(typeof(ButtonBuyArrowsNew));
        // The index is appended to the button's object name, so "Buy" at index 3 becomes "Buy3"; a
        // second Setup on the same object would give "Buy33".
        buyButton.name += index.ToString();
		buttonScript.amount = amount;
		buttonScript.price = price;
		buttonScript.type = arrowType;
		
	}
	
	/// <summary>
	/// Only the display changes; the stored upgrade status is left as it is.
	/// </summary>
	public virtual void SetUpgrade()
	{
		productBase.spriteId = upgradedProductId;
		labelMesh.text = upgradedLabel;
		
		labelMesh.Commit();
	}
    
	public override void SetAlpha(float alpha)
	{
        // An unchanged alpha returns early, which skips the color rebuilds and Commit calls.
        if (currentAlpha == alpha) return;

        currentAlpha = alpha;

		// Each color is rebuilt from its own RGB, so only the alpha changes.
		itemBase.color = new Color(itemBase.color.r, itemBase.color.g, itemBase.color.b, alpha);
		
		productBase.color = new Color(productBase.color.r, productBase.color.g, productBase.color.b, alpha);

		productBgBase.color = new Color(productBgBase.color.r, productBgBase.color.g, productBgBase.color.b, alpha);

		amountBgBase.color = new Color(amountBgBase.color.r, amountBgBase.color.g, amountBgBase.color.b, alpha);
		
		buyButtonBase.color = new Color(buyButtonBase.color.r, buyButtonBase.color.g, buyButtonBase.color.b, alpha);
		
		labelMesh.color = new Color(labelMesh.color.r, labelMesh.color.g, labelMesh.color.b, alpha);
		labelMesh.Commit();

		amountLabelMesh.color = new Color(amountLabelMesh.color.r, amountLabelMesh.color.g, amountLabelMesh.color.b, alpha);
		amountLabelMesh.Commit();

		buyButtonLabelMesh.color = new Color(buyButtonLabelMesh.color.r, buyButtonLabelMesh.color.g, buyButtonLabelMesh.color.b, alpha);
		buyButtonLabelMesh.Commit();

        // Any alpha below 1 counts as fading, so 0.5 sets fading and 1 clears it.
        if (alpha >= 1) fading = false; else fading = true;
	}
		  
}
