/*
 * Attaches this armor piece to the transform in the given array whose name matches mJoint, then
 * resets its local pose to the stored offset and rotation. It may take the shared material, and it
 * registers with the nearest Deactivatable and the interest system. In the editor, ticking mSave
 * copies the current parent name and local pose into those fields on the next gizmo draw.
 */
using UnityEngine;

public class ArmorBoes : MonoBehaviour {
	public string mJoint;
	public Quaternion mRotation;
	public Vector3 mOffset = Vector3.zero;
	public bool mUseMainMaterial = true;
	
	public bool mSave;
	
	public void Place(Transform[] children, Material material) {
		Transform joint = GetDeepChildren(children);
		if (joint == null) {
			Debug.Log("Tried to place " + name + " but could not find parent joint: " + mJoint);
			// With no matching joint the piece removes itself instead of staying unattached.
			Destroy(gameObject);
			return;
		}
		
		Transform trans = transform;
		trans.parent = joint;
		trans.localPosition = mOffset;
		trans.localRotation = mRotation;
		trans.localScale = Vector3.one;
		
		if (renderer != null && mUseMainMaterial && material != null)
			renderer.material = material;
		
		// Checks this object first, then each ancestor, and stops at the first Deactivatable; the
		// topmost transform is never checked because the loop ends once parent is null.
		while(trans.parent != null) {
			Deactivatable de = trans.GetComponent<Deactivatable>();
			if (de != null) {
				de.Add(gameObject);
				break;
			}
			
			trans = trans.parent;
		}
		
		InterestSystem.AddNewObject(gameObject);
	}
	
	Transform GetDeepChildren(Transform[] children) {
		for (int i = 0; i < children.Length; i++)
			if (children[i].name == mJoint)
				return children[i];
		
		return null;
	}

	void OnDrawGizmos() {
		if (!mSave) {
			return;
		}

		mSave = false;
		mJoint = transform.parent.name;
		mOffset = transform.localPosition;
		mRotation = transform.localRotation;
	}
}
