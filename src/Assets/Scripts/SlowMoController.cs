using UnityEngine;

/// <summary>
/// Slow motion punch: Time.timeScale drops and eases back to normal over a while (real time).
/// Makes its own object when the scene has none.
/// </summary>
public class SlowMoController : MonoBehaviour
{
	static SlowMoController Local;

	private bool mActive;
	private float mScale;
	private float mTime;
	private float mTimer;

	void Awake()
	{
		Local = this;
	}

	public static void SlowMoPunch(float scale, float time)
	{
		if (Local == null)
			Local = new GameObject("SlowMoController").AddComponent<SlowMoController>();
		Local.mScale = Mathf.Clamp(scale, 0.01f, 1f);
		Local.mTime = time;
		Local.mTimer = 0f;
		Local.mActive = true;
		if (!GlobalAccess.Pause)
			Time.timeScale = Local.mScale;
	}

	public static void StopSlowMo()
	{
		if (Local == null || !Local.mActive)
			return;
		Local.mTimer = Local.mTime;
		Local.Restore();
	}

	void Update()
	{
		if (!mActive || GlobalAccess.Pause || Time.timeScale <= 0f)
			return;
		mTimer += Time.deltaTime / Time.timeScale;
		Restore();
	}

	// a pause keeps its own time scale; we finish once it is over
	void Restore()
	{
		if (GlobalAccess.Pause)
			return;
		if (mTimer >= mTime)
		{
			mActive = false;
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = Mathf.Lerp(mScale, 1f, mTimer / mTime);
		}
	}
}
