/*
 * Serializable data for one upgrade: names and descriptions for its unowned and owned states, two
 * prices, and optional int, float and string values, each with a flag and key string.
 */
using UnityEngine;

/// <summary>
/// Lets Unity edit and save these public fields in the Inspector when the class is used as a field.
/// </summary>
[System.Serializable]
public class UpgradeSomething{
	public string UniqueIDforPlayerPrefs;
	public string Name;
	public string OwnedName;
	public string ShopName;
	public string ShopOwnedName;
	public string Description;
	public string OwnedDescription;
	public int Credits;
	public int Spacebucks;			
	public bool INT;
	public string IntPlayPrefID;
	public int intvalue;
	public bool FLOAT;
	public string FloatPlayPrefID;
	public float floatvalue;
	public bool STRING;
	public string StringPlayPrefID;	
	public string stringvalue;  
	public GameObject UpgradeShop;
	public GameObject UpgradeDisplayPort;
	public string UpgradeManufacturer;
}
