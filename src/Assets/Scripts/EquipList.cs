/*
 * Serializable pairing of an id with items, used as a store list.
 */
using UnityEngine;

[System.Serializable]
public class EquipList
{
	public string			id;
	public Item[]			mEquipments;
}
