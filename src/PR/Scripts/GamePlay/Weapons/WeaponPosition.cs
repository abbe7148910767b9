/*
 * A component holding only one public, per-instance flag, mIsFlashGFX.
 */
using UnityEngine;

public class WeaponPosition : MonoBehaviour
{
	public bool mIsFlashGFX;
}
