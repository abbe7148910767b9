/*
 * Serializable record of one purchasable money item: per-platform product IDs, display text, shop
 * objects and amount.
 */
using UnityEngine;

[System.Serializable]
public class MoneyIAP {
	public string AndroidProductID;
	public string iOSProductID;
	public string Name;
	public string Description;
	public GameObject DisplayItemShop;
	public GameObject DisplayItemDP;
	public bool Spacebucks;
	public int amount;
}
