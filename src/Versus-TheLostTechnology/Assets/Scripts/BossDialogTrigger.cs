/*
 * Plays a dialog set once on Trigger, pausing the game through GUIAccess while it runs if
 * mPauseGame is set. Awake must run first: it loads mLines into the set when any exist and hooks
 * Finished, which lifts the pause, as the set's end callback.
 */
using UnityEngine;

public class BossDialogTrigger : MonoBehaviour
{
	public EZGUIPopups.DialogItem[] mLines;

	public bool mPauseGame = true;

	public EZGUIPopups.DialogSet ds;

	private bool mTriggered;

	private bool mWaiting;

	private bool mPaused;

	public bool HasBeenTrigged
	{
		get
		{
			return this.mTriggered;
		}
	}

	private void Awake()
	{
		if (this.mLines != null && this.mLines.Length > 0)
		{
			this.ds.items = this.mLines;
		}
		this.ds.callWhenFinish = new EZGUIPopups.DialogFunction(this.Finished);
	}

	public void Trigger()
	{
		if (this.mTriggered)
		{
			return;
		}
		// An empty set marks the trigger done and runs the end callback at once, without pausing.
		if (this.ds.items == null || this.ds.items.Length == 0)
		{
			this.mTriggered = true;
			this.ds.callWhenFinish();
			return;
		}
		this.mWaiting = !this.Play();
	}

	// Another popup is up: start as soon as it is gone.
	private void Update()
	{
		if (this.mWaiting)
		{
			this.mWaiting = !this.Play();
		}
	}

	private bool Play()
	{
		if (!EZGUIPopups.StartDialogSetST(this.ds))
		{
			return false;
		}
		this.mTriggered = true;
		if (this.mPauseGame)
		{
			this.mPaused = true;
			GUIAccess.SetPause(true);
		}
		return true;
	}

	private void Finished()
	{
		if (this.mPaused)
		{
			this.mPaused = false;
			GUIAccess.SetPause(false);
		}
	}
}
