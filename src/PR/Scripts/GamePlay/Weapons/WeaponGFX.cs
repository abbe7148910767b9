/*
 * Places a weapon model and tints it by manufacturer. Initiate parents it to the given transform,
 * or to a named joint when it is on the player, and applies mOffset and mRotation. SetManufacturer
 * puts one material on every child WeaponPosition renderer except the pieces marked mIsFlashGFX.
 * SetGFX picks the manufacturer from a shop name and hides the marked pieces.
 */
using UnityEngine;

public class WeaponGFX : MonoBehaviour
{
	public Material[] mManufacturerMaterials;	// one a Manufacturers value
	public string mJoint;						// the joint of the player's rig that holds the weapon
	public Vector3 mOffset;
	public Vector3 mRotation;

	public void Initiate( int manufacturer, bool onPlayer, Transform parent )
	{
		SetManufacturer( manufacturer );

		if( onPlayer )
		{
			parent = FindJoint();
		}

		Transform trans = transform;
		trans.parent = parent;
		trans.localPosition = mOffset;
		trans.localRotation = Quaternion.Euler( mRotation );
		trans.localScale = Vector3.one;
	}

	public GameObject SetGFX( string shopName )
	{
		string lower = shopName.ToLower();
		string[] manus = System.Enum.GetNames( typeof( Manufacturers ) );

		for( int i = 0; i < manus.Length; ++i )
		{
			// Each match overwrites the one before, so the last matching enum name wins: a name
			// containing both "orbus" and "galagic" uses Galagic, index 4.
			if( lower.Contains( manus[i].ToLower() ) )
			{
				SetManufacturer( i );
			}
		}

		WeaponPosition[] pieces = GetComponentsInChildren< WeaponPosition >();

		for( int i = 0; i < pieces.Length; ++i )
		{
			if( pieces[i].mIsFlashGFX )
			{
				pieces[i].gameObject.active = false;
			}
		}

		return gameObject;
	}

	void SetManufacturer( int manufacturer )
	{
		// An out-of-range or empty slot leaves the materials unchanged.
		if( mManufacturerMaterials == null || manufacturer < 0 || manufacturer >= mManufacturerMaterials.Length || mManufacturerMaterials[manufacturer] == null ) return;

		WeaponPosition[] pieces = GetComponentsInChildren< WeaponPosition >();

		for( int i = 0; i < pieces.Length; ++i )
		{
			if( !pieces[i].mIsFlashGFX && pieces[i].renderer != null )
			{
				pieces[i].renderer.material = mManufacturerMaterials[manufacturer];
			}
		}
	}

	Transform FindJoint()
	{
		// During play the animated rig is searched; otherwise a DPAnimation display, or else the
		// player's transform.
		Transform rig = StateManager.GameOn ? AnimationHandler.Trans : null;

		if( rig == null )
		{
			DPAnimation display = FindObjectOfType( typeof( DPAnimation ) ) as DPAnimation;
			rig = display != null ? display.transform : Player.mLocalTransform;
		}

		if( rig == null ) return null;

		Transform[] joints = rig.GetComponentsInChildren< Transform >();

		for( int i = 0; i < joints.Length; ++i )
		{
			if( joints[i].name == mJoint )
			{
				return joints[i];
			}
		}

		// Without the named joint, the weapon hangs on the rig root.
		return rig;
	}
}
