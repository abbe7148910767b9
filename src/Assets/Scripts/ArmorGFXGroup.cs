/*
 * Serializable pairing of a level value with armor pieces.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmorGFXGroup {
	public float mLevel;
	public ArmorBoes[] mArmorPieces;
}
