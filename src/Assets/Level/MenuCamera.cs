/*
 * Keeps a list of camera positions and rotations and tracks which one is the current target. GoTo
 * and GoToNext pick a new index and restart the move timer that Moving reads, and an editor toggle
 * can append the current pose.
 */
using UnityEngine;

[System.Serializable]
public class CamPlacement {

	public Vector3 mPos;
	public Quaternion mRot;

	public CamPlacement( Vector3 pos, Quaternion rot ) {
		mPos = pos;
		mRot = rot;
	}
}

public class MenuCamera : MonoBehaviour
{

	public float mMoveTime = 0.5f;
	public CamPlacement[] mPlacements;
	public bool AddCurrentPlacement = false;

	int mCurIndex = 0;

	float mTime = 0;

	AudioSource mSound;

	public void PlayMusic(AudioClip clip)
	{
		audio.loop = true;
		audio.volume = 1f;
		audio.clip = clip;
		audio.Play();
	}

	public bool Moving
	{
		get
		{
			return mTime < 1f;
		}
	}

	void Awake()
	{
		SetPrevPlacement();
		// Stores the reciprocal, so a move time of 0.5 seconds becomes a rate of 2 per second.
		mMoveTime = 1f / mMoveTime;
	}

	public void GoTo(int index, bool musicMute)
	{
		SetPrevPlacement();

		mCurIndex = index;
		
		mTime = 0;
	}

	public void GoToNext()
	{
		SetPrevPlacement();

		mCurIndex += 1;
		// Wraps back to the first placement: with three placements, index 2 becomes 0.
		mCurIndex %= mPlacements.Length;

		mTime = 0;
	}

	void SetPrevPlacement()
	{
	}

	void Update()
	{
	}

	void OnDrawGizmos()
	{

		if ( !AddCurrentPlacement ) {
			return;
		}

		// Cleared first, so each time the toggle is set it adds exactly one placement.
		AddCurrentPlacement = false;
		CamPlacement[] newPlacements = new CamPlacement[ mPlacements.Length + 1 ];
		for ( int i = 0; i < mPlacements.Length; i++ ) {
			newPlacements[i] = mPlacements[i];
		}
		// The object's current position and rotation become the last placement.
		newPlacements[ mPlacements.Length ] = new CamPlacement( transform.position, transform.rotation );
		mPlacements = newPlacements;

	}

}
