/*
 * Adds nothing to ActivatedPiece and only tracks the shared activation state.
 */
using UnityEngine;

public class ActivatedTurret : ActivatedPiece {
	public ActivatedTurret() : base() {}
}
