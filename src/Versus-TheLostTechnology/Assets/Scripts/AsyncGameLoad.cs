/*
 * Loads the "LTTGame" scene additively at startup and hands its GameMain-tagged object to
 * StateManager. It then cleans up, raises the static IsDone flag and plays a sound.
 */
using System.Collections;
using UnityEngine;

public class AsyncGameLoad : MonoBehaviour
{
	private static bool mIsDone;

	public static bool IsDone
	{
		get
		{
			return AsyncGameLoad.mIsDone;
		}
	}

	private IEnumerator Start()
	{
		yield return Application.LoadLevelAdditiveAsync("LTTGame");
		StateManager.GameLoadComplete(GameObject.FindWithTag("GameMain"));
		StateManager.UnloadAndClean();
		AsyncGameLoad.mIsDone = true;
		SoundManager.Play(24);
		yield break;
	}
}
