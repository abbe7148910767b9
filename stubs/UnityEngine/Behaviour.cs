// Stand-in for Unity's UnityEngine.Behaviour (Unity is not rebuilt here).
namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool mEnabled = true;
		internal bool mLive;
		internal bool mStarted;

		public bool enabled
		{
			get { return mEnabled; }
			set { if (mEnabled == value) return; mEnabled = value; if (mGameObject != null) Engine.Refresh(mGameObject, false); }
		}
	}
}
