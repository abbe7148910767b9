/*
 * Adds a BaconAnimation to each object tagged Lethal that has none yet, then initialises it.
 */
using UnityEngine;

public class BaconAnimatifier : MonoBehaviour {
	public static void Animatify(){
		GameObject[] displayedObjects = GameObject.FindGameObjectsWithTag("Lethal");
		for(int i = 0; i < displayedObjects.Length; i++){
			if(displayedObjects[i].GetComponent<BaconAnimation>() == null){
				displayedObjects[i].AddComponent<BaconAnimation>().Initiate();
			}
		}
	}
}
