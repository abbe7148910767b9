using UnityEngine;
using System;
using System.Collections;

public class TimeReader : MonoBehaviour
{
	private const string mTimeURL = "http://news.example/ingamenews/test.html";
	private WWW mRequest;

	public static bool NeedsCheck { get; private set; }
	private static TimeReader Local;

	void Awake()
	{
		Local = this;
		NeedsCheck = false;
	}

	/// <summary>
	/// Stopping by name only halts routines started by name, which the StartCoroutine call below
	/// keeps true.
	/// </summary>
	private void StartTimeCheck()
	{
		if (mRequest != null)
		{
			StopCoroutine("TimeCheck");
			if (mRequest != null)
			{
				mRequest.Dispose();
				mRequest = null;
			}
		}

		StartCoroutine("TimeCheck");
	}

	/// <summary>
	/// The reward clock comes from the server's DATE response header, not the device time.
	/// </summary>
	private IEnumerator TimeCheck()
	{
		Debug.Log(Time.frameCount + ": Began HTML request.");
		mRequest = new WWW(mTimeURL);
		yield return mRequest;
		
		if (mRequest == null || !mRequest.isDone)
		{
			Debug.Log("Time request was aborted.");
		}
		else if (mRequest.error != null)
		{
			Debug.Log("Error in time request: " + mRequest.error);
		}
		else if (!mRequest.responseHeaders.ContainsKey("DATE"))
		{
			Debug.Log("Error in time request: responer headers did not contain DATE");
		}
		else
		{
			DateTime now = DateTime.Parse(mRequest.responseHeaders["DATE"]);
			HandleAnswer(now);
		}
		
		if (mRequest != null)
		{
			mRequest.Dispose();
			mRequest = null;
		}
	}

	private void HandleAnswer(DateTime time)
	{
		// Outside state 0 the time is parked in prefs and NeedsCheck raised, so DelayedTimeCheck
		// can replay it later.
		if (StateManager.CurrentState != 0)
		{
			PlayerPrefs.SetString("RRSavedTimeStamp", time.ToString());
			NeedsCheck = true;
			return;
		}

		string lastDate = PlayerPrefs.GetString("RRLastDaily", string.Empty);
		int combo = 0;
		
		// A missing key becomes -1 with no reward now; the next eligible check then restarts at
		// day 1.
		if (!PlayerPrefs.HasKey("RRDailyCombo"))
		{
			PlayerPrefs.SetInt("RRDailyCombo", -1);												// For the guys who have played earlier versions.
			return;
		}
		
		if (lastDate == string.Empty)															// If they've never played before.
		{
			combo = 0;
			PlayerPrefs.SetString("RRLastDaily", time.ToString());
			PlayerPrefs.SetInt("RRDailyCombo", combo);
		}
		else																					// If they have played before.
		{
			DateTime lastTime = DateTime.Parse(lastDate);
			TimeSpan difference = time - lastTime;
			// Example: a reward at 20:00 allows the next one only after 19:00 the following day.
			if (difference.TotalHours <= 23)													// If it's too soon to dish out a daily reward.
				return;
			
			combo = PlayerPrefs.GetInt("RRDailyCombo", 0);
			
			// -1 marks a finished five-day run; gaps of 23 to 48 hours advance the combo, longer
			// gaps restart it.
			if (combo == -1)																	// If the player has been administered the max-amount of daily rewards available (5).
				combo = 0;																		// Give another reward.
			else if (difference.TotalHours <= 48)												// If they haven't missed too many days in a row.
				combo++;																		// Give a reward from the next day in the combo.
			else																				// If they missed too many days in a row.
				combo = 0;																		// Give reward for day 1.
			
			PlayerPrefs.SetString("RRLastDaily", time.ToString());
			PlayerPrefs.SetInt("RRDailyCombo", combo);
		}
		
		switch(combo)
		{
			case 0:																				// First day.
				MoneySyncer.AddEarnedCredits(250);
				GUIAccess.SpaceDollars += 250;
				EZGUIPopups.DisplayOKPopupST("DAILY REWARD", "Day 1: You earned [#FFCC33]250 Credits[#FFFFFF]!", "OK", DoNothing);
				break;
			case 1:																				// Second day.
				MoneySyncer.AddEarnedCredits(500);
				GUIAccess.SpaceDollars += 500;
				EZGUIPopups.DisplayOKPopupST("DAILY REWARD", "Day 2: You earned [#FFCC33]500 Credits[#FFFFFF]!", "OK", DoNothing);
				break;
			case 2:																				// Third day.
				MoneySyncer.AddEarnedCredits(1000);
				GUIAccess.SpaceDollars += 1000;
				EZGUIPopups.DisplayOKPopupST("DAILY REWARD", "Day 3: You earned [#FFCC33]1.000 Credits[#FFFFFF]!", "OK", DoNothing);
				break;
			case 3:																				// Fourth day.
				MoneySyncer.AddEarnedSpacebucks(2);
				GUIAccess.PremiumCash += 2;
				EZGUIPopups.DisplayOKPopupST("DAILY REWARD", "Day 4: You earned [#00FF00]2 Spacebuck[#FFFFFF]!", "OK", DoNothing);
				break;
			case 4:																				// Fifth day (rarer reward).
				MoneySyncer.AddEarnedSpacebucks(3);
				GUIAccess.PremiumCash += 3;
				EZGUIPopups.DisplayOKPopupST("DAILY REWARD", "Day 5: You earned [#00FF00]3 Spacebucks[#FFFFFF]!", "OK", DoNothing);
				break;
			
		}
		
		// Day 5 stores -1 instead of 4, so the next claim lands in the reset branch above.
		if (combo >= 4)																			// If all daily rewards were dished out.
		{
			PlayerPrefs.SetInt("RRDailyCombo", -1);												// Disable storage of next daily reward.
		}
	}

	public void DoNothing()
	{
		
	}

	public static void DelayedTimeCheck()
	{
		NeedsCheck = false;
		
		// Requires Local and a saved timestamp; if the state is still not 0, the time is parked
		// again.
		Local.HandleAnswer(DateTime.Parse(PlayerPrefs.GetString("RRSavedTimeStamp")));
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause)
			StartTimeCheck();
	}
}
