/*
 * Declares an action that adds nothing to the NeoAction base behavior.
 */
using UnityEngine;

public class ActionStop : NeoAction {
}
