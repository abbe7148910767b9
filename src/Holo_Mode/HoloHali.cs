/*
 * Moves a graphics transform along a chain of HoloNode waypoints, driven by a clock that Update
 * advances while the piece is activated or set to always loop. Each frame finds the node whose
 * travel span contains the clock, then the animation whose play span within that node contains it.
 * It cross-fades to that clip and lerps toward the next node, adding a curve-driven height.
 * Activate restarts the clock and shows the renderer that Awake hides for non-looping pieces.
 */
using UnityEngine;

public class HoloHali : ActivatedPiece
{
	public Animation mGFX = null;
	public Transform mGFXTrans = null;
	public HoloNode[] mNodes = null;
	public bool mAlwaysLoop = true;
	public bool mShowGizmo = true;

	private SkinnedMeshRenderer mRenderer = null;
	private float mTime = 0.0f;

	void Awake()
	{
		mRenderer = mGFX.GetComponentInChildren<SkinnedMeshRenderer>();
		if(!mAlwaysLoop && mRenderer != null)
			mRenderer.enabled = false;
	}

	void Update()
	{
		// Only animate if it's activated!
		if(!mActivated && !mAlwaysLoop)
			return;

		mTime += Time.deltaTime;
		int myNode = -1;
		float timeToNode = 0.0f;

		// Which node am I between?
		for(int i = 0; i < mNodes.Length; i++)
		{
			// Spans are cumulative: with travel times 2 and 3, a time of 4 lands in node 1 (span 2
			// to 5), and timeToNode stays at 2, the start of that span.
			if(mTime >= timeToNode &&
			   mTime <= timeToNode + mNodes[i].mTravelTime)
			{
				myNode = i;
				break;
			}
			timeToNode += mNodes[i].mTravelTime;
		}
		// Are we done?
		if(myNode == -1)
		{
			// A time beyond the summed travel times of every node restarts the path from the first
			// node.
			mTime = 0.0f;
			return;
		}

		// Which animation of mNodes[myNode] am I at?
		// Let's get the residual node time
		float timeToAnim = 0.0f;
		// Time spent inside the chosen node, e.g. 4 - 2 = 2 in the example above.
		float nodeTime = mTime - timeToNode;
		int myAnim = -1;
		for(int i = 0; i < mNodes[myNode].mAnims.Length; i++)
		{
			if(nodeTime >= timeToAnim &&
			   nodeTime <= timeToAnim + mNodes[myNode].mAnims[i].mPlayTime)
			{
				myAnim = i;
				break;
			}
			timeToAnim += mNodes[myNode].mAnims[i].mPlayTime;
		}
		// If the node's play times sum to less than the time already spent in it, no clip matches
		// and whatever is playing continues.
		if(myAnim != -1)
		if(!mGFX.IsPlaying(mNodes[myNode].mAnims[myAnim].mAnimName))
			mGFX.CrossFade(	mNodes[myNode].mAnims[myAnim].mAnimName,
							mNodes[myNode].mAnims[myAnim].mFadeIntoTime,
							PlayMode.StopAll);

		// Loop back at the last node, to avoid an index error.
		if(myNode + 1 >= mNodes.Length)
		{
			// The last node has no successor to lerp toward, so reaching its span resets the
			// clock.
			mTime = 0.0f;
			return;
		}

		// The fraction runs from 0 at this node to 1 at the next, and the height curve below is
		// sampled over that same range.
		mGFXTrans.position = Vector3.Lerp(	mNodes[myNode].Pos,
											mNodes[myNode+1].Pos,
											nodeTime/mNodes[myNode].mTravelTime);

		// Rotation snaps to the node's stored rotation rather than blending between nodes.
		mGFXTrans.rotation = mNodes[myNode].Rot;
		mGFXTrans.position += Vector3.up * mNodes[myNode].mYOffset.Evaluate(nodeTime/mNodes[myNode].mTravelTime);
	}

	public override void Activate ()
	{
		base.Activate();
		mTime = 0.0f;
		if(mRenderer != null)
			mRenderer.enabled = true;
	}

	/// <summary>
	/// Editor view: green spheres mark nodes, red lines join consecutive nodes, and magenta cubes
	/// mark where each animation begins along a segment.
	/// </summary>
	void OnDrawGizmos()
	{
		if(!mShowGizmo)
			return;

		for(int i = 0; i < mNodes.Length - 1; i++)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(mNodes[i].transform.position, 0.75f);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(mNodes[i].transform.position, mNodes[i+1].transform.position);
			Gizmos.color = Color.magenta;

			float tempTT = 0.0f;
			for(int j = 0; j < mNodes[i].mAnims.Length; j++)
			{
				// Cube position is the cumulative play time over travel time, e.g. play times 1
				// and 1 on a travel time of 4 put cubes at 0 and 0.25.
				float t = tempTT/mNodes[i].mTravelTime;
				Gizmos.DrawWireCube(Vector3.Lerp(mNodes[i].transform.position, mNodes[i+1].transform.position, t),
									Vector3.one * 0.25f);

				tempTT += mNodes[i].mAnims[j].mPlayTime;
			}
		}

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(mNodes[mNodes.Length - 1].transform.position, 0.75f);
	}
}
