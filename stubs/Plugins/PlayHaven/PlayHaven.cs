// Stand-in for the PlayHaven SDK: a content request finds no content here, so no reward message is ever sent.
using UnityEngine;

public class PlayHavenContentRequester : MonoBehaviour
{
	public void Request() { PluginCalls.Record("PlayHaven.Request: no content"); }
}

namespace PlayHaven
{
	public class Reward
	{
		public string name = "";
	}
}
