/*
 * Sends a list of analytics events to Swrve one per frame, then reports completion and destroys
 * its own GameObject. Initiate must run first, because Update does nothing until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticPoster : MonoBehaviour {
	
	bool mInitiated = false;
	GPABase[] mAnalytics;
	int mCurrentAnalytic;
	
	public void Initiate(List<GPABase> analytics) {
		mAnalytics = analytics.ToArray();
		mCurrentAnalytic = 0;
		mInitiated = true;
		Debug.Log(Time.frameCount + ": Initiated an analytic poster.");
	}
	
	void Update(){
		if(!mInitiated)
			return;
		// With three events, frames 1 to 3 send one each and frame 4 reaches this branch; an empty
		// list reaches it on the first frame.
		if(mCurrentAnalytic >= mAnalytics.Length) {
			StoreAnalytics.PostedEvent();
			mAnalytics = null;
			mInitiated = false;
			Debug.Log(Time.frameCount + ": Posted analytics");
			Destroy(gameObject);
			return;
		}
		if(mCurrentAnalytic < mAnalytics.Length) {
			SwrveComponent.Local.Swrve_AddNamedEvent(mAnalytics[mCurrentAnalytic].EventName, mAnalytics[mCurrentAnalytic].Data.ToString());
			mCurrentAnalytic++;
		}
	}
}
