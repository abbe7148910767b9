/*
 * Downloads the text at a given URL on a coroutine after parenting a supplied particle emitter
 * under a new holder object attached to a requester. Fill creates the holder and calls Begin.
 * Begin sets the shared fields and the parenting before it starts FillMap. FillMap waits for the
 * request and logs the returned text.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Use this to fetch death positions for an emitter.
/// </summary>
[ExecuteInEditMode]
public class HeatMapFiller : MonoBehaviour
{
	protected ParticleEmitter mEmitter = null;
	protected string mURL = null;
	protected GameObject mRequester = null;

	public static void Fill(string url, ParticleEmitter pEmitter, GameObject requester)
	{
		new GameObject("HeatMapFiller").AddComponent<HeatMapFiller>().Begin(url, pEmitter, requester);
	}

	private void Begin(string url, ParticleEmitter pEmitter, GameObject requester)
	{
		// First, put everything into place.
		mEmitter = pEmitter;
		// Parenting runs emitter under this holder, then holder under the requester, each at local
		// zero, so the emitter sits at the requester's origin.
		mEmitter.transform.parent = transform;
		mEmitter.transform.localPosition = Vector3.zero;
		transform.parent = requester.transform;
		transform.localPosition = Vector3.zero;

		mURL = url;
		mRequester = requester;

		// Then start the coroutine
		StartCoroutine("FillMap");
	}

	private IEnumerator FillMap()
	{
		WWW www = new WWW(mURL);
		Debug.Log("Fetching data");
		// Yielding the WWW suspends the coroutine until the request finishes, so the text is read
		// only after that.
		yield return www;
		string dataSet = www.text;
		Debug.Log("Got data:\n" + dataSet);

		Debug.Log("All data handled.");
	}
}
