/*
 * Tracks lives in a static count mirrored to the PlayerLives pref; the full count is
 * defaultLowestLives plus AddedLivesFromUpgrades. Static methods read Local, so Awake must run
 * first.
 */
using UnityEngine;

public class LivesController : MonoBehaviour
{
	static LivesController Local;
	public int defaultLowestLives = 5;
	static int currentLives = 5;
	
	void Awake ()
	{
		Local = this;
	}
	
	void Start ()
	{
		currentLives = defaultLowestLives + PlayerPrefs.GetInt("AddedLivesFromUpgrades",0);
		PlayerPrefs.SetInt("PlayerLives",currentLives);
	}
	
	public static void PlayerDied ()
	{
		// Reads the stored count first and falls back to the full count; with base 5, 2 upgrades
		// and no pref, 7 becomes 6.
		currentLives = PlayerPrefs.GetInt("PlayerLives",Local.defaultLowestLives + PlayerPrefs.GetInt("AddedLivesFromUpgrades",0));
		currentLives --;
		PlayerPrefs.SetInt("PlayerLives",currentLives);
	}
	
	public static int LivesLeft ()
	{
		return currentLives;
	}
	
	public static bool GameOver()
	{
		// Zero lives left is not yet game over; only -1 is.
		return currentLives < 0;
	}
	
	public static bool AtMaxLives()
	{
		return currentLives == (Local.defaultLowestLives + PlayerPrefs.GetInt("AddedLivesFromUpgrades",0));
	}
	
	public static void ResetLives ()
	{
		currentLives = Local.defaultLowestLives + PlayerPrefs.GetInt("AddedLivesFromUpgrades",0);
		PlayerPrefs.SetInt("PlayerLives",currentLives);
	}
}
