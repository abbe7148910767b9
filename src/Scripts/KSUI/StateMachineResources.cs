/*
 * Holds lists of state machine templates, sensor prefabs and action names set in the inspector.
 */
using UnityEngine;

public class StateMachineResources : MonoBehaviour {
	public NeoStateMachine[] mTemplates;
	public Sensor[] mSensorPrefabs;
	public string[] mActions;
}
