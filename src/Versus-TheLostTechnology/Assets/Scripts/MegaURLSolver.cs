/*
 * Runs CheckURL at start and on every resume from pause; CheckURL sets the invalid flag and a
 * status text. StartFoundStage waits until AsyncGameLoad.IsDone, then stores mStage and
 * mDifficulty as the level settings and starts the loading sequence into the game.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class MegaURLSolver : MonoBehaviour
{
	private string mURL = "Not Set";

	private string mStage = string.Empty;

	private int mLevel = -1;

	private LevelDifficulties mDifficulty = LevelDifficulties.Hard;

	private bool mIsValidURL;

	private bool mStartStage;

	private bool mHasInvalidURL;

	[DllImport("__Internal")]
	private static extern string _GetMegaURL();

	private void Start()
	{
		this.CheckURL();
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			this.CheckURL();
		}
	}

	private void CheckURL()
	{
		this.mHasInvalidURL = true;
		this.mURL = "Attempting to fetch stuff.";
	}

	private void StartFoundStage()
	{
		if (!AsyncGameLoad.IsDone)
		{
			// Retries once a second; Invoke finds the method by its name string.
			base.Invoke("StartFoundStage", 1f);
		}
		else
		{
			this.mStartStage = false;
			GlobalAccess.SetLevelName(this.mStage);
			GlobalAccess.SetLevelDifficulty(this.mDifficulty);
			EZGUIController.GoToLoadingLevelST();
			EZGUILoadingScreenController.StartLoadingSequenceST(this.mStage, EZGUIController.GetGoToGame());
		}
	}
}
