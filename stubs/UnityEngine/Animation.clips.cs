// Stand-in for Unity's Animation: the clips the editor lists on it, each with its state once the component wakes (a clone too).
namespace UnityEngine
{
	public partial class Animation
	{
		public AnimationClip[] ClipsForHost;

		void Awake()
		{
			if (ClipsForHost != null) foreach (AnimationClip clip in ClipsForHost) AddClip(clip, clip.name);
		}
	}
}
