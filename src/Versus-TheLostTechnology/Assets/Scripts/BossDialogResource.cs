/*
 * Plays a private copy of a dialog prefab when the boss activates it. With mWinAfter set, the
 * local player wins when the dialog finishes, or at once if the copy has already been triggered.
 */
using System;
using UnityEngine;

public class BossDialogResource : BossResource
{
	private bool mActivated;

	private BossDialogTrigger Dialog;

	public BossDialogTrigger mDialog;

	public bool mWinAfter;

	private bool mBoundWinFunction;

	private void Awake()
	{
		// Activate works on this clone, never on the mDialog prefab itself.
		this.Dialog = (UnityEngine.Object.Instantiate(this.mDialog) as BossDialogTrigger);
	}

	public override void Activate()
	{
		if (!this.mActivated)
		{
			UnityEngine.Debug.Log(Time.frameCount + ": Activate boss dialog");
			if (this.Dialog != null)
			{
				if (this.mWinAfter)
				{
					if (!this.Dialog.HasBeenTrigged)
					{
						// Remembered so that Win only unsubscribes itself when it was actually
						// subscribed.
						this.mBoundWinFunction = true;
						this.Dialog.ds.callWhenFinish += new EZGUIPopups.DialogFunction(this.Win);
					}
					else
					{
						this.Win();
					}
				}
				this.Dialog.Trigger();
				this.mActivated = true;
			}
			else if (this.mWinAfter)
			{
				this.Win();
			}
		}
	}

	private void Win()
	{
		if (this.mBoundWinFunction)
		{
			this.Dialog.ds.callWhenFinish -= new EZGUIPopups.DialogFunction(this.Win);
		}
		Player.Local.Win();
	}
}
