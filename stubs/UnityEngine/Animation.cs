// Stand-in for Unity's Animation, AnimationClip and AnimationState (Unity is not rebuilt here; nothing moves). The art is not here, so a clip asked for by name exists as a blank one.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AnimationClip : Object { }

	public partial class AnimationState
	{
		bool mPlaying;
		float mTime, mSpeed = 1f, mStamp;

		// Time runs (scaled by speed) while the state plays; stopping rewinds it, as in Unity.
		public float time { get { return mPlaying ? mTime + (Time.time - mStamp) * mSpeed : mTime; } set { mTime = value; mStamp = Time.time; } }
		public float speed { get { return mSpeed; } set { time = time; mSpeed = value; } }

		internal bool playing
		{
			get { return mPlaying; }
			set { if (value == mPlaying) return; if (value) mStamp = Time.time; else mTime = 0f; mPlaying = value; }
		}
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		// Runtime states, not copied by Instantiate (a clone starts with its own, as in Unity).
		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		readonly Queue<AnimationState> mQueue = new Queue<AnimationState>();

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s;
			if (!mStates.TryGetValue(name, out s)) mStates[name] = s = new AnimationState();
			return s;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(mStates.Values).GetEnumerator(); }

		public bool isPlaying { get { return FindPlaying() != null; } }
		public bool IsPlaying(string name) { AnimationState s; return mStates.TryGetValue(name, out s) && s.playing; }

		public void AddClip(AnimationClip clip, string newName) { State(newName); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// All states are on one layer, so both modes stop the others.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in mStates.Values) if (o != s) o.playing = false;
			mQueue.Clear();
			s.playing = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		// Clips here never end by themselves: a queued clip starts when the others are stopped.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else mQueue.Enqueue(s);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState o in mStates.Values) o.playing = false;
			if (mQueue.Count > 0) mQueue.Dequeue().playing = true;
		}

		public void Sample() { }

		AnimationState FindPlaying() { foreach (AnimationState s in mStates.Values) if (s.playing) return s; return null; }
	}
}
