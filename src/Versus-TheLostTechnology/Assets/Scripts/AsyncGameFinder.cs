/*
 * Stores the most recently awakened instance in a static field so that GetGame can return its game
 * object from anywhere.
 */
using UnityEngine;

public class AsyncGameFinder : MonoBehaviour
{
	private static AsyncGameFinder Local;

	private void Awake()
	{
		AsyncGameFinder.Local = this;
	}

	public static GameObject GetGame()
	{
		return AsyncGameFinder.Local.gameObject;
	}
}
