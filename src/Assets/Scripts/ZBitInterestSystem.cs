/*
 * Switches registered object trees on or off by their x distance from the player. Register queues
 * transforms, and Build turns each into an interest piece and empties the queue. PrepareForNew
 * clears the queue and flags a rebuild, which the next check performs lazily. A timer runs
 * CheckInterest while the game is on, and Force runs one check immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZBitInterestSystem : MonoBehaviour {
	
	public float mAreaOfInterest = 50;
	public float mCheckSeconds = 1.5f;
	
	private static List<Transform> mRegisterd = new List<Transform>();
	private static ZInterestPiece[] mSPieces;
	private static bool mNotBuilt = true;
	
	private static ZBitInterestSystem Local;
	
	void Awake() {
		Local = this;
		// The first check starts after a random delay of up to 0.1 seconds; later checks repeat at
		// the mCheckSeconds value read here.
		InvokeRepeating("CheckInterest", 0.1f*Random.value, mCheckSeconds);
	}
	
	public static void Register(Transform transform) {
		mRegisterd.Add(transform);
	}
	
	public static void PrepareForNew() {
		mRegisterd.Clear();
		mNotBuilt = true;
	}
	
	public static void Build() {
		mSPieces = new ZInterestPiece[mRegisterd.Count];
		for (int i = 0; i < mSPieces.Length; i++) {
			mSPieces[i] = new ZInterestPiece(mRegisterd[i]);
		}
		mRegisterd.Clear();
		mNotBuilt = false;
	}
	
	public static void Force() {
		if (Local != null) {
			Local.CheckInterest();
		}
	}
	
	private void CheckInterest() {
		if (!StateManager.GameOn) {
			return;
		}
		if (Local == null) { return; }
		if (mNotBuilt) {
			Build();
		}
		
		// Example: a player at x = 120 with an area of 50 gives the inclusive range 70 to 170.
		float xS = Player.Position.x - mAreaOfInterest;
		float xE = Player.Position.x + mAreaOfInterest;
		for (int i = mSPieces.Length - 1; i >= 0; i--) {
			if (mSPieces[i].IsIn(xS, xE)) {
				mSPieces[i].SetState(true);
			} else {
				mSPieces[i].SetState(false);
			}
		}
	}
}
