using UnityEngine;

public class BossDialogTrigger : MonoBehaviour
{
	public EZGUIPopups.DialogSet ds;

	public bool mPauseGame = true;

	private bool mTriggered;

	private bool mWaiting;

	public bool HasBeenTrigged
	{
		get
		{
			return this.mTriggered;
		}
	}

	private void Awake()
	{
		this.ds.callWhenFinish = new EZGUIPopups.DialogFunction(this.Finished);
	}

	public void Trigger()
	{
		if (!this.mTriggered)
		{
			this.mWaiting = !this.Play();
		}
	}

	// Another dialog is talking: start ours as soon as it is done.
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
			GUIAccess.SetPause(true);
		}
		return true;
	}

	private void Finished()
	{
		if (this.mPauseGame)
		{
			GUIAccess.SetPause(false);
		}
	}
}
