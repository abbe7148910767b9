/*
 * Pays a five-step daily login reward when a PlayHaven reward arrives whose trimmed, lower-cased
 * name contains "daily_reward". The streak and the last claim time live in PlayerPrefs. Claims
 * under 48 hours apart advance the streak, and longer gaps restart it at Day 1.
 */
using System;
using UnityEngine;
using PlayHaven;

public class RewardReceiver : MonoBehaviour {

	
	void OnPlayHavenRewardGiven( Reward reward )
	{
		if( reward.name.Trim().ToLower().Contains("daily_reward") )
		{
			DailyReward();
		}
	}
	
	
	void DailyReward()
	{
		string last		= PlayerPrefs.GetString("RRLastDaily",string.Empty);
		int combo		= 0;
	
		// The first claim ever stores the time and pays Day 1 with combo 0.
		if( last	== string.Empty )
		{
			PlayerPrefs.SetString("RRLastDaily",DateTime.Now.ToString());
			PlayerPrefs.SetInt("RRDailyCombo",0);
		}
		else
		{
			DateTime prev	= DateTime.Parse(last);
			TimeSpan ts		= DateTime.Now - prev;
		
			// A stored -1 marks a finished cycle, so the next claim restarts at Day 1 whatever the
			// gap.
			combo			= PlayerPrefs.GetInt("RRDailyCombo",0);
			if( combo == -1 )	// Reset pend
			{
				combo	= 0;
			}
			else if( ts.TotalHours < 48 )
			{
				combo++;
			}
			else	// Aaay daum, forgot to log in for two days, reset the combo :C
			{
				combo	= 0;	
			}
		
	
			PlayerPrefs.SetString("RRLastDaily",DateTime.Now.ToString());
			PlayerPrefs.SetInt("RRDailyCombo",combo);
		}
	
		// lol moneys lol
		switch( combo )
		{
			case 0:
				MoneySyncer.AddEarnedCredits(250);
				GUIAccess.SpaceDollars	+= 250;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3,"Day 1: You earned [#FFCC33]250 Credits[#FFFFFF]!");
				break;
			case 1:
				MoneySyncer.AddEarnedCredits(500);
				GUIAccess.SpaceDollars	+= 500;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3,"Day 2: You earned [#FFCC33]500 Credits[#FFFFFF]!");
				break;
			case 2:
				MoneySyncer.AddEarnedCredits(1000);
				GUIAccess.SpaceDollars	+= 1000;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3,"Day 3: You earned [#FFCC33]1.000 Credits[#FFFFFF]!");
				break;
			case 3:
				MoneySyncer.AddEarnedSpacebucks(2);
				GUIAccess.PremiumCash	+= 2;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3,"Day 4: You earned [#00FF00]2 Spacebuck[#FFFFFF]!");
				break;
			case 4:
				MoneySyncer.AddEarnedSpacebucks(3);
				GUIAccess.PremiumCash	+= 3;
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3,"Day 5: You earned [#00FF00]3 Spacebucks[#FFFFFF]!");
				break;
		}
		
		// Day 6 and 7 are reset for the next cycle
		if( combo >= 4 )
		{
			PlayerPrefs.SetInt("RRDailyCombo",-1);
		}
	}
}
