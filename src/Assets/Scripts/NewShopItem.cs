/*
 * Defines the data for one shop entry and a base shop-item component whose Setup overloads do
 * nothing, so each subclass overrides only the overload that matches its kind of item.
 */
using UnityEngine;

[System.Serializable]
public class ItemDescription
{
	public string id;
	public NewShopItemType itemType;
	public string itemSpriteName;
	public string upgradedItemSpritenName;
	public string label;
	public string upgradedLabel;
	public ArrowTypes arrowType;
	public int amount;
	public int price;
}

[System.Serializable]
public class NewShopItem : MonoBehaviour 
{
    /// <summary>
    /// Set by subclasses in SetAlpha: true while alpha is below 1.
    /// </summary>
    public bool fading = false;
    public int currentIndex;

    protected float currentAlpha = 1;
	
	/// <summary>
	/// Each overload is empty here; calling one that a subclass does not override has no effect.
	/// </summary>
	public virtual void Setup(int index, ArrowTypes arrowType, string itemSpriteName, string upgradedItemSpritenName, string label, string upgradedLabel, int amount, int price){}
	public virtual void Setup(int index, ArrowTypes arrowType, string itemSpriteName, string upgradedItemSpritenName, string label, int price){}
	public virtual void Setup(int index, string itemSpriteName, string upgradedItemSpritenName, string normaLabel, int price){}
	public virtual void Setup(int index, string itemSpriteName, string normaLabel, int amount, int price){}
	public virtual void Setup(int index, string storeIndex, string itemSpriteName, string normaLabel, int amount, int price){}
	
	
	public virtual void SetAlpha(float alpha)
	{
		Debug.Log("Pina");
	}
	  
}
