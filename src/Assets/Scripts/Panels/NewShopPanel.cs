/*
 * Builds one shop row per item description under itemHolder, picking the row prefab by item type
 * before the base panel starts, and after a successful upgrade switches the matching arrow rows to
 * their upgraded look.
 */
using UnityEngine;

[System.Serializable]
public class NewShopPanel	:	ArrowShopPanel
{
	public ItemDescription[] items;
	public int itemHeight = 150;
	
	public Transform arrowsItemPrefab;
	public Transform dragonItemPrefab;
	public Transform treasureItemPrefab;
	public Transform coinsItemPrefab;
	public Transform itemHolder;
	
	public override void Start()
	{
		for (int i=0;i<items.Length;i++)
		{
			ItemDescription d = items[i];
			Transform prefab = null;
			if (d.itemType == NewShopItemType.arrow) prefab = arrowsItemPrefab;
			if (d.itemType == NewShopItemType.dragon) prefab = dragonItemPrefab;
			if (d.itemType == NewShopItemType.treasure) prefab = treasureItemPrefab;
			if (d.itemType == NewShopItemType.coin) prefab = coinsItemPrefab;
			// An item type with no prefab is skipped but still keeps its index i, leaving a gap of
			// one row.
			if (prefab == null) continue;
			
			Transform item = Instantiate(prefab) as Transform;
			item.parent = itemHolder;
			// Row i sits at y -(i+1) * itemHeight, so with itemHeight 100 the first row is at
			// -100.
			item.localPosition = new Vector3(0, -(i+1)*itemHeight, 0);
			NewShopItem shopItem = item.GetComponent(typeof(NewShopItem)) as NewShopItem;
			
			// Arrow rows take both sprites and labels, coin rows their store id, and the other
			// rows one price without an amount.
			if (d.itemType == NewShopItemType.arrow)
				shopItem.Setup(i, d.arrowType, d.itemSpriteName, d.upgradedItemSpritenName, d.label, d.upgradedLabel, d.amount, d.price);
			else if (d.itemType == NewShopItemType.coin)
				shopItem.Setup(i, d.id, d.itemSpriteName, d.label, d.amount, d.price);
			else
				shopItem.Setup(i, d.itemSpriteName, d.upgradedItemSpritenName, d.label, d.price);
		}
		
		base.Start();
	}
	
	public override bool UpgradeArrow(ArrowTypes type, int price)
	{
		// Rows change only when the base upgrade succeeds, and only rows of the upgraded type.
		if (!base.UpgradeArrow(type, price))
			return false;
		
		foreach (Transform child in itemHolder)
		{
			NewShopItemArrows row = child.GetComponent(typeof(NewShopItemArrows)) as NewShopItemArrows;
			if (row != null && row.type == type) row.SetUpgrade();
		}
		return true;
	}
}
