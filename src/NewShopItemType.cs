/*
 * Serializable shop item categories, numbered from zero in listed order.
 */
using UnityEngine;

[System.Serializable]
public enum NewShopItemType
{
	arrow,
	upgrade,
	dragon,
	treasure,
	coin,
	separator,
}
