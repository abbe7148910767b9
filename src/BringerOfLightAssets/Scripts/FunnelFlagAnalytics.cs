/*
 * Sends gameplay, market and social analytics through SwrveComponent.Local, either as named events
 * or as user updates. Each report that sends something uses the one shared static builder in the
 * same order: NewDataString opens a payload, AddData appends "name":"value" pairs, and FinishData
 * closes it into a JSON-style string that is passed on at once. Several reports keep PlayerPrefs
 * keys so that the first occurrence goes out under a different event name, or with extra fields,
 * than later ones. Those keys persist across sessions, so first-time events are sent once per
 * saved preferences. Stage reports take their event prefix from StateManager boss state.
 */
using UnityEngine;
using System.Text;

public class FunnelFlagAnalytics : MonoBehaviour
{
	/// <summary>
	/// Shared payload buffer, null until the first NewDataString, so AddData or FinishData called
	/// before any report has started would throw. A report must run NewDataString, AddData and
	/// FinishData with no other report starting in between.
	/// </summary>
	private static StringBuilder mData = null;
	
	private static void NewDataString()
	{
		mData = new StringBuilder("{\n");
	}
	
	/// <summary>
	/// Appends one pair as "name":"value" followed by a comma, which FinishData drops from the last
	/// pair. Spaces and newlines are removed from the value, so "New York" is sent as "NewYork"; a
	/// null or empty value is written as an empty string.
	/// </summary>
	private static void AddData(string dataName, string dataValue)
	{
		mData.Append("\n\"").Append(dataName).Append("\":\"");
		mData.Append(string.IsNullOrEmpty(dataValue) ? string.Empty : dataValue.Replace("\n", string.Empty).Replace(" ", string.Empty).Trim());
		mData.Append("\",");
	}
	
	/// <summary>
	/// Removes the comma left by the last AddData, then closes the brace. With no pairs the last
	/// character is the opening newline, nothing is removed and the result is "{\n\n}".
	/// </summary>
	private static string FinishData()
	{
		if (mData[mData.Length - 1] == ',')
			mData = mData.Remove(mData.Length - 1, 1);
		
		mData.Append("\n}");
		
		return mData.ToString();
	}

	/// <summary>
	/// Set when ReportBootUp runs before SwrveComponent.Local exists and cleared once a later call
	/// finds it, so it shows that a boot-up call went unsent.
	/// </summary>
	public static bool mReceivedBootUpFlag = false;
	
	private static string GetStageTag()
	{
		// Boss and pre-boss stages report under "Stage.Premade.<BossName>.", all others under
		// "Stage.Generated."; the caller appends the suffix, giving for example
		// "Stage.Generated.Start".
		return (StateManager.IsBoss || StateManager.IsPreBossStage ? ("Stage.Premade."+GlobalAccess.BossName+".") : "Stage.Generated.");
	}

	public static void SetUserInfo(string gender, int age, string country, string userName)
	{
		NewDataString();
		AddData("Gender", gender);
		AddData("Age", age.ToString());
		AddData("Location", country);
		AddData("Name", userName);
		// Sent as a user update rather than a named event, so these pairs describe the user; an
		// age of 30 goes out as "30".
		SwrveComponent.Local.Swrve_AddUserUpdateEvent(FinishData());
	}
	
	public static void ReportFirstBootUp()
	{
		NewDataString();
		SwrveComponent.Local.Swrve_AddNamedEvent("Misc.First_BootUp", FinishData());
	}
	
	public static void ReportBootUp()
	{
		// Without SwrveComponent.Local nothing is sent, and the skip flag below is left in place
		// for the next call.
		if (SwrveComponent.Local == null)
		{
			mReceivedBootUpFlag = true;
			return;
		}

		mReceivedBootUpFlag = false;

		// IgnoreNextStartFlag stores this in PlayerPrefs, so it survives a restart; it is reset
		// here, suppressing exactly one Misc.BootUp event.
		if (PlayerPrefs.GetInt("IgnoreStartFlag", 0) == 1) 
		{
			PlayerPrefs.SetInt("IgnoreStartFlag", 0);
			return;
		}

		NewDataString();
		SwrveComponent.Local.Swrve_AddNamedEvent("Misc.BootUp", FinishData());
	}

	public static void IgnoreNextStartFlag()
	{
		PlayerPrefs.SetInt("IgnoreStartFlag", 1);
	}

	public static void ReportStartPremade(string premadeName)
	{
		NewDataString();
		// The key includes the premade name, so each premade reports FirstTime true only on its
		// first start; the key is written before the event is sent.
		if (!PlayerPrefs.HasKey("FlagPremadeStart"+premadeName))
		{
			AddData("FirstTime", "true");
			PlayerPrefs.SetInt("FlagPremadeStart"+premadeName, 1);
		}
		else
		{
			AddData("FirstTime", "false");
		}
		SwrveComponent.Local.Swrve_AddNamedEvent("Stage.Premade."+premadeName+".Start", FinishData());
	}
	
	public static void ReportCompletePremade(string premadeName)
	{

	}
	
	public static void ReportCashPurchase()
	{
		// Once a second purchase is recorded, no further cash purchases are reported, so at most
		// two events are sent per saved preferences.
		if (PlayerPrefs.HasKey("SecondBuy"))
			return;

		if (PlayerPrefs.HasKey("FirstBuy"))																	// If player has already made a purchase.
		{
			string firstBuyString = PlayerPrefs.GetString("FirstBuy");
			// The date was stored with DateTime.ToString and is read back with DateTime.Parse,
			// both in the current culture; a string it cannot read throws FormatException before
			// SecondBuy is written.
			System.DateTime firstBuyDate = System.DateTime.Parse(firstBuyString);
			System.TimeSpan timeSinceFirstBuy = System.DateTime.Now - firstBuyDate;

			PlayerPrefs.SetString("SecondBuy", System.DateTime.Now.ToString());								// Mark it as such.
			
			NewDataString();
			// TotalDays is fractional, so a second buy 36 hours after the first reports "1.5".
			AddData("TimeSinceFirstBuy", timeSinceFirstBuy.TotalDays.ToString());
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.SecondBuy", FinishData());
		}
		else
		{
			// Time since first start comes from the date string that GlobalAccess.CheckFirstTime
			// returns, parsed the same way.
			string firstTime = GlobalAccess.CheckFirstTime();
			System.DateTime firstTimeDate = System.DateTime.Parse(firstTime);
			System.TimeSpan timeSinceStart = System.DateTime.Now - firstTimeDate;
			PlayerPrefs.SetString("FirstBuy", System.DateTime.Now.ToString());								// Mark as having made a purchase.
			
			NewDataString();
			AddData("TimeSinceStart", timeSinceStart.TotalDays.ToString());
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.FirstBuy", FinishData());
		}
	}
	
	public static void ReportVisitOnlineMenu()
	{
		NewDataString();
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Lannelia.Visit", FinishData());
	}
	
	public static void ReportOnlineButtonPress(OnlineMenuButtonFlag button)
	{
		// Any value other than the four handled cases sends nothing and leaves the payload
		// untouched.
		switch (button)
		{
			case OnlineMenuButtonFlag.Facebook:
				NewDataString();
				SwrveComponent.Local.Swrve_AddNamedEvent("Social.Lannelia.Facebook", FinishData());
				break;
			case OnlineMenuButtonFlag.Twitter:
				NewDataString();
				SwrveComponent.Local.Swrve_AddNamedEvent("Social.Lannelia.Twitter", FinishData());
				break;
			case OnlineMenuButtonFlag.Homepage:
				NewDataString();
				SwrveComponent.Local.Swrve_AddNamedEvent("Social.Lannelia.Homepage", FinishData());
				break;
			case OnlineMenuButtonFlag.GameCenter:
				NewDataString();
				SwrveComponent.Local.Swrve_AddNamedEvent("Social.Lannelia.PressedGameCenter", FinishData());
				break;
		}
	}
	
	public static void ReportStoreVisit()
	{
		// Only the first visit carries the player level; later visits send an empty payload.
		if (!PlayerPrefs.HasKey("FirstStore"))
		{
			PlayerPrefs.SetInt("FirstStore", 1);
			NewDataString();
			AddData("Level", Progression.Level.ToString());
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.First_Visit", FinishData());
		}
		else
		{
			NewDataString();
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Visit", FinishData());
		}
	}
	
	public static void ReportOfferWallVisit()
	{
		if (!PlayerPrefs.HasKey("FirstOfferWall"))
		{
			PlayerPrefs.SetInt("FirstOfferWall", 1);
			NewDataString();
			AddData("Level", Progression.Level.ToString());
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Offerwall.First_Visit", FinishData());
		}
		else
		{
			NewDataString();
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Offerwall.Visit", FinishData());
		}
	}
	
	public static void ReportPressLikeUs()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Market.Facebook_Like", FinishData());
	}
	
	public static void BlackWeaponPurchase(string weaponType, string manufacturer)
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("WeaponType", weaponType);
		AddData("Manufacturer", manufacturer);
		// The payload is built before the first-time check, so first and repeat events carry the
		// same fields and differ only in event name.
		if (!PlayerPrefs.HasKey("FirstBWBuy"))
		{
			PlayerPrefs.SetInt("FirstBWBuy", 1);
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Black.First_Weapon", FinishData());
		}
		else
		{
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Black.Weapon", FinishData());
		}
	}
	
	public static void BlackArmorPurchase(string manufacturer)
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Manufacturer", manufacturer);
		if (!PlayerPrefs.HasKey("FirstBABuy"))
		{
			PlayerPrefs.SetInt("FirstBABuy", 1);
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Black.First_Armor", FinishData());
		}
		else
		{
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Black.Armor", FinishData());
		}
	}
	
	public static void BlackMarketRefresh()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Market.Black.Refresh", FinishData());
	}
	
	public static void PremiumPurchase(string itemName)
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Item", itemName);
		if (!PlayerPrefs.HasKey("FirstPremiumBuy"))
		{
			PlayerPrefs.SetInt("FirstPremiumBuy", 1);
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.First_Buy", FinishData());
		}
		else
		{
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.Buy", FinishData());
		}
	}
	
	public static void ReportSpacebuckPurchase(int amount)
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Amount", amount.ToString());
		if (!PlayerPrefs.HasKey("BoughtSpacebucks"))
		{
			PlayerPrefs.SetInt("BoughtSpacebucks", 1);
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.First_Spacebucks", FinishData());
		}
		else
		{
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.Spacebucks", FinishData());
		}
	}
	
	public static void ReportCreditsPurchase(int amount)
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Amount", amount.ToString());
		if (!PlayerPrefs.HasKey("BoughtCredits"))
		{
			PlayerPrefs.SetInt("BoughtCredits", 1);
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.First_Credits", FinishData());
		}
		else
		{
			SwrveComponent.Local.Swrve_AddNamedEvent("Market.Premium.Credits", FinishData());
		}
	}
	
	public static void ReportStartStage()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		// Only LevelDifficulties.Moderate is reported as "Casual"; every other difficulty is
		// reported as "Hardcore". The three game-over reports use the same mapping and stage
		// prefix.
		AddData("Difficulty", GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate ? "Casual" : "Hardcore");
		SwrveComponent.Local.Swrve_AddNamedEvent(GetStageTag()+"Start", FinishData());
	}
	
	public static void ReportCompleteStage()
	{

	}
	
	public static void LevelUp()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("LevelUp", FinishData());
	}
	
	public static void TwitterShare()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Share.Twitter", FinishData());
	}
	
	public static void FacebookShare()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Share.Facebool", FinishData());
	}
	
	public static void GameOver()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Difficulty", GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate ? "Casual" : "Hardcore");
		SwrveComponent.Local.Swrve_AddNamedEvent(GetStageTag()+"GameOver", FinishData());
	}
	
	public static void GameOverExit()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Difficulty", GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate ? "Casual" : "Hardcore");
		SwrveComponent.Local.Swrve_AddNamedEvent(GetStageTag()+"GameOverExit", FinishData());
	}
	
	public static void GameOverRefill()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		AddData("Difficulty", GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate ? "Casual" : "Hardcore");
		SwrveComponent.Local.Swrve_AddNamedEvent(GetStageTag()+"GameOverRefill", FinishData());
	}
	
	public static void PirateCheck()
	{
		NewDataString();
		AddData("IsPirate", GlobalAccess.IsPirate() ? "True" : "False");
		// Like SetUserInfo, this is a user update, storing IsPirate as "True" or "False".
		SwrveComponent.Local.Swrve_AddUserUpdateEvent(FinishData());
	}
	
	public static void InviteEmail()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Invite.Email", FinishData());
	}
	
	public static void InviteSMS()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Invite.SMS", FinishData());
	}
	
	public static void InviteTwitter()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Invite.Twitter", FinishData());
	}
	
	public static void InviteFacebook()
	{
		NewDataString();
		AddData("Level", Progression.Level.ToString());
		SwrveComponent.Local.Swrve_AddNamedEvent("Social.Invite.Facebook", FinishData());
	}
}
