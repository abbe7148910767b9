/*
 * Runs a loading sequence over several frames. Begin records the target and shows the screen.
 * Update waits one frame so the screen can be drawn, then unpauses, stops slow motion, resets
 * lives and switches StateManager to state 3 for a boss or 1 otherwise. It then waits until
 * GenerationTable reports the stage complete and MinimumTime has passed, optionally fades in from
 * black, and calls the stored next delegate once. A start while already loading is ignored.
 */
using UnityEngine;

/// <summary>
/// The loading screen: starts a level (or a boss level) behind it, waits for the stage to be built
/// and then hands over to whereToNext (the in-game interface).
/// </summary>
public class EZGUILoadingScreenController : MonoBehaviour
{
	public delegate void WhereToNext();

	public SpriteText LevelName;
	public float MinimumTime = 1.0f;
	public float FadeTime = 1.0f;

	public bool isLoading { get; private set; }

	private static EZGUILoadingScreenController Local;

	private bool mBoss;
	private bool mFade;
	private bool mStarted;
	private int mStartFrame;
	private float mTimer;
	private WhereToNext mNext;

	void Awake()
	{
		Local = this;
	}

	static EZGUILoadingScreenController Get()
	{
		// Falls back to the instance EZGUIController holds when none has awakened yet.
		if (Local == null && EZGUIController.Local != null)
			Local = EZGUIController.Local.LSC;
		return Local;
	}

	public static bool GetIsLoading()
	{
		return Get() != null && Local.isLoading;
	}

	public static void StartLoadingSequenceST(string levelName, WhereToNext next)
	{
		// This static entry always fades.
		Get().StartLoadingSequence(true, levelName, next);
	}

	public static void StartLoadingSequenceBossST(bool fade, string levelId, string outwardName, WhereToNext next)
	{
		Get().StartLoadingSequenceBoss(fade, levelId, outwardName, next);
	}

	public void StartLoadingSequence(bool fade, string levelName, WhereToNext next)
	{
		GlobalAccess.SetLevelName(levelName);
		Begin(false, fade, levelName, next);
	}

	public void StartLoadingSequenceBoss(bool fade, string levelId, string outwardName, WhereToNext next)
	{
		GlobalAccess.BossName = levelId;
		Begin(true, fade, outwardName, next);
	}

	void Begin(bool boss, bool fade, string shownName, WhereToNext next)
	{
		if (isLoading)
			return;
		if (!gameObject.active)
			gameObject.SetActiveRecursively(true);
		if (LevelName != null)
			LevelName.Text = shownName.ToUpper();
		mBoss = boss;
		mFade = fade;
		mNext = next;
		mStarted = false;
		mTimer = 0f;
		mStartFrame = Time.frameCount;
		isLoading = true;
	}

	void Update()
	{
		if (!isLoading)
			return;
		mTimer += Time.deltaTime;
		if (!mStarted)
		{
			// build the stage once the loading screen has been drawn
			if (Time.frameCount <= mStartFrame)
				return;
			mStarted = true;
			GlobalAccess.SetPause(false);
			SlowMoController.StopSlowMo();
			LivesController.ResetLives();
			// The flag is cleared before the state change, so a flag left over from the previous
			// stage cannot end the wait early.
			GenerationTable.StageCreationComplete = false;
			StateManager.SetState(mBoss ? 3 : 1, 0);
			return;
		}
		if (!GenerationTable.StageCreationComplete || mTimer < MinimumTime)
			return;
		isLoading = false;
		if (mFade)
		{
			// Snaps to black at once, then fades to clear over FadeTime.
			EZGUIFade.FadeTo(Color.black, 0);
			EZGUIFade.FadeTo(Color.clear, FadeTime);
		}
		WhereToNext next = mNext;
		// Cleared before the call, so the delegate can start another load.
		mNext = null;
		if (next != null)
			next();
	}
}
