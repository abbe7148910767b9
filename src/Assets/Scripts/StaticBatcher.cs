/*
 * A Unity component whose Awake hook is present but does nothing.
 */
using UnityEngine;

public class StaticBatcher : MonoBehaviour {

	void Awake () {
	}
}
