// Stand-in for EZGUI's EZAnimation family and its animator (EZGUI is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE { FromTo, To, By }

	public enum EASING_TYPE
	{
		Default = -1, Linear,
		QuadraticIn, QuadraticOut, QuadraticInOut,
		CubicIn, CubicOut, CubicInOut,
		SinusoidalIn, SinusoidalOut, SinusoidalInOut,
		ExponentialIn, ExponentialOut, ExponentialInOut,
		BackIn, BackOut, BounceOut
	}

	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public bool running;
	protected float duration, delay, elapsed;
	protected Interpolator interpolator;
	CompletionDelegate mStartDel, mEndDel;
	bool mStarted;

	protected abstract GameObject Subject { get; }
	public object GetSubject() { return Subject; }
	protected abstract void Apply(float f);

	protected void Begin(Interpolator interp, float dur, float delayTime, CompletionDelegate startDel, CompletionDelegate del)
	{
		interpolator = interp ?? GetInterpolator(EASING_TYPE.Linear);
		duration = dur;
		delay = delayTime;
		elapsed = 0f;
		mStartDel = startDel;
		mEndDel = del;
		mStarted = false;
		running = true;
		EZAnimator.Add(this);
	}

	// One frame of real (unscaled) time; false once finished or stopped.
	internal bool Step(float dt)
	{
		if (!running) return false;
		if (Subject == null) { running = false; return false; }
		elapsed += dt;
		if (elapsed < delay) return true;
		if (!mStarted) { mStarted = true; if (mStartDel != null) mStartDel(this); }
		float t = elapsed - delay;
		if (t >= duration)
		{
			Apply(1f);
			running = false;
			if (mEndDel != null) mEndDel(this);
			return false;
		}
		Apply(interpolator(t, 0f, 1f, duration));
		return true;
	}

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
			case EASING_TYPE.QuadraticIn: return (t, b, c, d) => b + c * Sq(t / d);
			case EASING_TYPE.QuadraticOut: return (t, b, c, d) => b + c * (1f - Sq(1f - t / d));
			case EASING_TYPE.QuadraticInOut: return (t, b, c, d) => b + c * InOut(t / d, u => u * u);
			case EASING_TYPE.CubicIn: return (t, b, c, d) => b + c * Cube(t / d);
			case EASING_TYPE.CubicOut: return (t, b, c, d) => b + c * (1f - Cube(1f - t / d));
			case EASING_TYPE.CubicInOut: return (t, b, c, d) => b + c * InOut(t / d, Cube);
			case EASING_TYPE.SinusoidalIn: return (t, b, c, d) => b + c * (1f - Mathf.Cos(t / d * Mathf.PI / 2f));
			case EASING_TYPE.SinusoidalOut: return (t, b, c, d) => b + c * Mathf.Sin(t / d * Mathf.PI / 2f);
			case EASING_TYPE.SinusoidalInOut: return (t, b, c, d) => b + c * (1f - Mathf.Cos(t / d * Mathf.PI)) / 2f;
			case EASING_TYPE.ExponentialIn: return (t, b, c, d) => b + c * ExpIn(t / d);
			case EASING_TYPE.ExponentialOut: return (t, b, c, d) => b + c * (1f - ExpIn(1f - t / d));
			case EASING_TYPE.ExponentialInOut: return (t, b, c, d) => b + c * InOut(t / d, ExpIn);
			case EASING_TYPE.BackIn: return (t, b, c, d) => b + c * BackIn(t / d);
			case EASING_TYPE.BackOut: return (t, b, c, d) => b + c * (1f - BackIn(1f - t / d));
			case EASING_TYPE.BounceOut: return (t, b, c, d) => b + c * BounceOut(t / d);
			default: return (t, b, c, d) => b + c * t / d;
		}
	}

	static float Sq(float u) { return u * u; }
	static float Cube(float u) { return u * u * u; }
	static float ExpIn(float u) { return u <= 0f ? 0f : Mathf.Pow(2f, 10f * (u - 1f)); }
	static float BackIn(float u) { return u * u * (2.70158f * u - 1.70158f); }
	static float InOut(float u, System.Func<float, float> ease) { return u < 0.5f ? ease(u * 2f) / 2f : 1f - ease((1f - u) * 2f) / 2f; }

	static float BounceOut(float u)
	{
		if (u < 1f / 2.75f) return 7.5625f * u * u;
		if (u < 2f / 2.75f) { u -= 1.5f / 2.75f; return 7.5625f * u * u + 0.75f; }
		if (u < 2.5f / 2.75f) { u -= 2.25f / 2.75f; return 7.5625f * u * u + 0.9375f; }
		u -= 2.625f / 2.75f;
		return 7.5625f * u * u + 0.984375f;
	}
}

// The hidden object that steps every running animation once a frame, in real time as EZGUI does (so menus animate while paused).
public class EZAnimator : MonoBehaviour
{
	readonly List<EZAnimation> mAnims = new List<EZAnimation>();
	float mLastTime;

	internal static void Add(EZAnimation anim)
	{
		EZAnimator runner = (EZAnimator)FindObjectOfType(typeof(EZAnimator));
		if (runner == null)
		{
			runner = new GameObject("EZAnimator").AddComponent<EZAnimator>();
			runner.mLastTime = Time.realtimeSinceStartup;
		}
		runner.mAnims.Add(anim);
	}

	void Update()
	{
		float dt = Time.realtimeSinceStartup - mLastTime;
		mLastTime = Time.realtimeSinceStartup;
		foreach (EZAnimation anim in mAnims.ToArray())
			if (!anim.Step(dt)) mAnims.Remove(anim);
	}
}

public class AnimatePosition : EZAnimation
{
	GameObject mSubject;
	Vector3 mStart, mDelta;

	protected override GameObject Subject { get { return mSubject; } }
	protected override void Apply(float f) { mSubject.transform.localPosition = mStart + mDelta * f; }

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.mSubject = sub;
		a.mStart = sub.transform.localPosition;
		a.mDelta = mode == ANIM_MODE.By ? dest : dest - a.mStart;
		a.Begin(interp, dur, delay, startDel, del);
		return a;
	}
}

public class AnimateRotation : EZAnimation
{
	GameObject mSubject;
	Vector3 mStart, mDelta;

	protected override GameObject Subject { get { return mSubject; } }
	protected override void Apply(float f) { mSubject.transform.localEulerAngles = mStart + mDelta * f; }

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateRotation a = new AnimateRotation();
		a.mSubject = sub;
		a.mStart = sub.transform.localEulerAngles;
		a.mDelta = mode == ANIM_MODE.By ? dest : dest - a.mStart;
		a.Begin(interp, dur, delay, startDel, del);
		return a;
	}
}

// A damped shake of the scale by up to magnitude, back to where it began.
public class PunchScale : EZAnimation
{
	GameObject mSubject;
	Vector3 mStart, mMagnitude;

	protected override GameObject Subject { get { return mSubject; } }

	protected override void Apply(float f)
	{
		float punch = f <= 0f || f >= 1f ? 0f : Mathf.Pow(2f, -10f * f) * Mathf.Sin(f * 2f * Mathf.PI / 0.3f);
		mSubject.transform.localScale = mStart + mMagnitude * punch;
	}

	public static PunchScale Do(GameObject sub, Vector3 magnitude, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		PunchScale a = new PunchScale();
		a.mSubject = sub;
		a.mStart = sub.transform.localScale;
		a.mMagnitude = magnitude;
		a.Begin(null, dur, delay, startDel, del);
		return a;
	}
}

public class FadeSprite : EZAnimation
{
	AutoSpriteControlBase mSprite;
	Color mStart, mEnd;

	protected override GameObject Subject { get { return mSprite == null ? null : mSprite.gameObject; } }

	protected override void Apply(float f)
	{
		mSprite.SetColor(new Color(mStart.r + (mEnd.r - mStart.r) * f, mStart.g + (mEnd.g - mStart.g) * f, mStart.b + (mEnd.b - mStart.b) * f, mStart.a + (mEnd.a - mStart.a) * f));
	}

	public static FadeSprite Do(AutoSpriteControlBase sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeSprite a = new FadeSprite();
		a.mSprite = sprite;
		a.mStart = sprite.color;
		a.mEnd = mode == ANIM_MODE.By ? new Color(a.mStart.r + dest.r, a.mStart.g + dest.g, a.mStart.b + dest.b, a.mStart.a + dest.a) : dest;
		a.Begin(interp, dur, delay, startDel, del);
		return a;
	}
}
