// Stand-in for Unity's AnimationCurve and Keyframe (Unity is not rebuilt here): Hermite curves over the keys, clamped outside them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public partial class AnimationCurve
	{
		Keyframe[] mKeys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])mKeys.Clone(); }
			set { mKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); Array.Sort(mKeys, (a, b) => a.time.CompareTo(b.time)); }
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = mKeys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < time) i++;
			Keyframe a = k[i - 1], b = k[i];
			float dt = b.time - a.time;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}

		// Like Unity: smooth tangents for the new key; -1 if a key already sits at that time.
		public int AddKey(float time, float value)
		{
			foreach (Keyframe e in mKeys) if (e.time == time) return -1;
			List<Keyframe> list = new List<Keyframe>(mKeys) { new Keyframe(time, value) };
			keys = list.ToArray();
			int index = Array.FindIndex(mKeys, e => e.time == time);
			SmoothTangents(index);
			return index;
		}

		public int MoveKey(int index, Keyframe key)
		{
			List<Keyframe> list = new List<Keyframe>(mKeys);
			list.RemoveAt(index);
			// When another key already sits at key.time, this returns index and leaves the curve
			// as it was, while Unity keeps the old key's time and still takes the new key's value
			// and tangents.
			foreach (Keyframe e in list) if (e.time == key.time) return index;
			list.Add(key);
			keys = list.ToArray();
			return Array.FindIndex(mKeys, e => e.time == key.time);
		}

		void SmoothTangents(int i)
		{
			if (mKeys.Length < 2) return;
			Keyframe k = mKeys[i];
			float m;
			if (i == 0) m = Slope(k, mKeys[1]);
			else if (i == mKeys.Length - 1) m = Slope(mKeys[i - 1], k);
			else m = 0.5f * Slope(mKeys[i - 1], k) + 0.5f * Slope(k, mKeys[i + 1]);
			k.inTangent = m; k.outTangent = m;
			mKeys[i] = k;
		}

		static float Slope(Keyframe a, Keyframe b) { float dx = b.time - a.time; return dx != 0f ? (b.value - a.value) / dx : 0f; }
	}
}
