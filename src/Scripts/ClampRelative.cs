/*
 * Keeps this object's position inside a set of constraints. LateUpdate runs after other updates
 * have moved it. Clamp applies every entry of clamps in array order, so a later clamp can undo an
 * earlier one. Start must build each PLANE entry's plane from its two transforms before Clamp uses
 * it.
 */
using UnityEngine;

public class ClampRelative : MonoBehaviour {
	
	public enum ClampMode{LEFT, RIGHT, UP, DOWN, FORWARD, BACK, INSIDESPHERE, OUTSIDESPHERE, PLANE, NONE};
	public Clamp[] clamps;
	
	void Start () {
		for (int i = 0; i < clamps.Length; i++)
		{
			if (clamps[i].mode == ClampMode.PLANE)
			{
				// The normal points from optionPlanePosition toward optionPlaneToNormal. For
				// example, (0,0,0) and (0,2,0) give normal (0,1,0) through the origin, so points
				// must keep y at or above 0.
				Vector3 normal = (clamps[i].optionPlaneToNormal.position - clamps[i].optionPlanePosition.position).normalized;
				clamps[i].optionPlane.SetNormalAndPosition(normal, clamps[i].optionPlanePosition.position);
			}
		}
	}
	
	void LateUpdate () {
		transform.position = Clamp(transform.position);
	}
	
	public Vector3 Clamp ( Vector3 position){
		Vector3 newPos = position;
		for (int c = 0; c < clamps.Length; c++)
		{
			switch (clamps[c].mode)
			{
				case ClampMode.LEFT:
				{
					if (newPos.x < clamps[c].pos.position.x)
						newPos.x = clamps[c].pos.position.x;
					break;
				}
				case ClampMode.RIGHT:
				{
					if (newPos.x > clamps[c].pos.position.x)
						newPos.x = clamps[c].pos.position.x;
					break;
				}
				case ClampMode.UP:
				{
					if (newPos.y > clamps[c].pos.position.y)
						newPos.y = clamps[c].pos.position.y;
					break;
				}
				case ClampMode.DOWN:
				{
					if (newPos.y < clamps[c].pos.position.y)
						newPos.y = clamps[c].pos.position.y;
					break;
				}
				case ClampMode.FORWARD:
				{
					if (newPos.z > clamps[c].pos.position.z)
						newPos.z = clamps[c].pos.position.z;
					break;
				}
				case ClampMode.BACK:
				{
					if (newPos.z < clamps[c].pos.position.z)
						newPos.z = clamps[c].pos.position.z;
					break;
				}
				case ClampMode.INSIDESPHERE:
				{
					Vector3 difference = (newPos - clamps[c].pos.position);
					// Squared lengths are compared, so no square root is needed. For example, with
					// radius 2 and offset (3,0,0), 9 > 4, so the point moves to the centre plus
					// (2,0,0).
					if (difference.sqrMagnitude > clamps[c].optionRadius*clamps[c].optionRadius)
						newPos = clamps[c].pos.position + difference.normalized * clamps[c].optionRadius;
					break;
				}
				case ClampMode.OUTSIDESPHERE:
				{
					// Points inside the radius are pushed out to the surface. A point exactly at
					// the centre has a zero difference, normalizes to zero and stays where it is.
					Vector3 difference = (newPos - clamps[c].pos.position);
					if (difference.sqrMagnitude < clamps[c].optionRadius*clamps[c].optionRadius)
						newPos = clamps[c].pos.position + difference.normalized * clamps[c].optionRadius;
					break;
				}
				case ClampMode.PLANE:
				{
					// A point behind the plane has a negative distance. Subtracting normal times
					// that distance moves it onto the plane. For example, normal (0,1,0) at the
					// origin and y = -3 give diff -3, and the new y is 0.
					if (!clamps[c].optionPlane.GetSide(newPos))
					{
						float diff = clamps[c].optionPlane.GetDistanceToPoint(newPos);
						newPos -= clamps[c].optionPlane.normal * diff;
					}
					break;
				}
			}
		}
		
		return newPos;
	}
		
	
}

[System.Serializable]
public class Clamp
{
	/// <summary>
	/// The reference whose position sets the limit for the axis modes and the centre for the sphere
	/// modes. PLANE does not read it.
	/// </summary>
	public Transform pos;
	public ClampRelative.ClampMode mode;
	/// <summary>
	/// Read only by INSIDESPHERE and OUTSIDESPHERE.
	/// </summary>
	public float optionRadius;
	public Plane optionPlane;
	public Transform optionPlanePosition;	//used to show where the plane is in the scene view, as well as define the planes normal.
	public Transform optionPlaneToNormal;
}
