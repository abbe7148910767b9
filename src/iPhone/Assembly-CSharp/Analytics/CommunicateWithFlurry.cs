/*
 * An empty MonoBehaviour that attaches to a GameObject but adds no behaviour.
 */
using UnityEngine;

public class CommunicateWithFlurry : MonoBehaviour {
}
