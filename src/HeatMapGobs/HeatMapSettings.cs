/*
 * Update stores this instance in a static so RequestFill can build a heatmap query from the auth
 * string and piece name and pass a fresh emitter clone to HeatMapFiller.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HeatMapSettings : MonoBehaviour {

	public string mAuthString = null;
	public ParticleEmitter mEmitterPrefab = null;

	private static HeatMapSettings Local = null;

	void Update()
	{
		// RequestFill reads Local, so it works only after some instance has run Update at least
		// once.
		Local = this;
	}

	public static void RequestFill(string pieceName, GameObject requester)
	{
		HeatMapFiller.Fill( "http://data.playtomic.com/v1/" + Local.mAuthString + "/heatmap?metric=" + pieceName + "_Death&output=json",
							Instantiate(Local.mEmitterPrefab) as ParticleEmitter,
							requester);
	}
}
