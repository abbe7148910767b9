/*
 * Static methods turn store purchases, currency buys and credit grants into events on
 * SwrveComponent.Local, and premium or black-market buys are also passed to FunnelFlagAnalytics.
 * Currency buys map known pack sizes to a price tier, and SetCurrencyData can overwrite those
 * prices from string data. The component instance tracks the session through Unity's Start and
 * OnApplicationPause. Two flags, mSendingStart and mSession, make sure a session start is not
 * requested twice and an end is only added after a start was recorded.
 */
using UnityEngine;

public class StoreAnalytics : MonoBehaviour
{

	public const int mAppVersion = 7;
	/// <summary>
	/// True from the moment a session start is requested until SessionStart runs, so a second
	/// request cannot be made during the delay before it.
	/// </summary>
	private bool mSendingStart = false;
	/// <summary>
	/// True only between SessionStart and the pause that ends the session, so an end is never added
	/// twice.
	/// </summary>
	private bool mSession = false;
	
	private static float mPostTimer = 0f;
	
	#region Report Local Part Purchase
	public static void ReportWeaponPurchase(Weapon weapon,bool premium, int cost)
	{
		if(premium)
		{
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(weapon.mShopName,"Spacebucks",cost,1);
			
			FunnelFlagAnalytics.PremiumPurchase( weapon.mShopName );
		}
		else
		{
			// The credits label joins the family found in the shop name with the template name.
			// For example, a shop name containing "rengric" gives "Rengric " plus the template
			// name; if no family matches, realWepName stays empty and the label starts with a
			// space.
			string wepName = WeaponFactory.NameToTemplateName(weapon.mShopName);
				
			string realWepName = string.Empty;
			// Lower-casing makes the match case-insensitive, and the first family found in this
			// order wins.
			string blackName = weapon.mShopName.ToLower();
			if(blackName.Contains("drauger"))
			{
				realWepName = "Drauger";
			}
			else if(blackName.Contains("rengric"))
			{
				realWepName = "Rengric";
			}
			else if(blackName.Contains("maqwuian"))
			{
				realWepName = "Maqwuian";
			}
			else if(blackName.Contains("orbus"))
			{
				realWepName = "Orbus";
			}
			else if(blackName.Contains("galagic"))
			{
				realWepName = "Galagic";
			}
			
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(realWepName + " " + wepName,"Credits",cost,1);
			FunnelFlagAnalytics.BlackWeaponPurchase( wepName, realWepName );
		}
		
	}
	
	public static void ReportArmorPurchase(Equipment armor, bool premium, int cost)
	{
		if(premium)
		{
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(armor.mShopName,"Spacebucks",cost,1);
			FunnelFlagAnalytics.PremiumPurchase( armor.mShopName );
		}
		else
		{		
			string realArmorName = string.Empty;
			// The family comes from the armor balance. Any other balance leaves the name empty, so
			// the item is reported as " Suit".
			if(armor.mBalance == ArmorBalance.HP)
			{
				realArmorName = "Drauger";
			}
			else if(armor.mBalance == ArmorBalance.Jump)
			{
				realArmorName = "Rengric";
			}
			else if(armor.mBalance == ArmorBalance.Balanced)
			{
				realArmorName = "Maqwuian";
			}
			else if(armor.mBalance == ArmorBalance.Speed)
			{
				realArmorName = "Galagic";
			}
			
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(realArmorName + " Suit","Credits",cost,1);
			FunnelFlagAnalytics.BlackArmorPurchase( realArmorName );
		}
	}
	
	public static void ReportBoosterPurchase(string boosterName, int cost)
	{
		SwrveComponent.Local.Swrve_AddPurchaseItemEvent(boosterName,"Spacebucks",cost,1);
		FunnelFlagAnalytics.PremiumPurchase( boosterName );
	}
	#endregion
	
	#region Report Upgrades & Currency
	public static void ReportUpgradePurchase(UpgradeSomething upgrade)
	{
		// A Spacebucks price takes precedence. Credits are reported only when Spacebucks is zero
		// or less, and only the Spacebucks path reaches the funnel.
		if(upgrade.Spacebucks > 0)
		{
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(upgrade.UniqueIDforPlayerPrefs,"Spacebucks",upgrade.Spacebucks,1);
			FunnelFlagAnalytics.PremiumPurchase( upgrade.UniqueIDforPlayerPrefs );
		}
		else
		{
			SwrveComponent.Local.Swrve_AddPurchaseItemEvent(upgrade.UniqueIDforPlayerPrefs,"Credits",upgrade.Credits,1);
		}
	}

	public static void ReportLifeRefill(int cost)
	{
		SwrveComponent.Local.Swrve_AddPurchaseItemEvent("Life Pod Refill","Spacebucks",cost,1);
	}
	
	/// <summary>
	/// USD prices sent with currency buy-ins. These defaults hold until SetCurrencyData replaces
	/// them.
	/// </summary>
	private static double TierOnePurchase = 1.99;
	private static double TierTwoPurchase = 2.99;
	private static double TierThreePurchase = 9.99;
	private static double TierFourPurchase = 19.99;
	
	/// <summary>
	/// Only keys that are present are replaced. Invariant parsing reads "2.99" the same on any
	/// device locale, and a non-numeric value throws FormatException after any earlier tiers have
	/// already been set.
	/// </summary>
	public static void SetCurrencyData(System.Collections.Generic.Dictionary<string,string> data)
	{
		if(data.ContainsKey("TierOnePurchase"))
		{
			TierOnePurchase = double.Parse(data["TierOnePurchase"], System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if(data.ContainsKey("TierTwoPurchase"))
		{
			TierTwoPurchase = double.Parse(data["TierTwoPurchase"], System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if(data.ContainsKey("TierThreePurchase"))
		{
			TierThreePurchase = double.Parse(data["TierThreePurchase"], System.Globalization.CultureInfo.InvariantCulture);
		}
		
		if(data.ContainsKey("TierFourPurchase"))
		{
			TierFourPurchase = double.Parse(data["TierFourPurchase"], System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	
	public static void ReportCurrencyPurchase(bool premium,int amount)
	{
		double cost = 0;
		if(premium)
		{
			// Pack sizes map to tiers, so 36 Spacebucks gives TierTwoPurchase (2.99 by default).
			// An unknown amount leaves cost at 0, but the event is still sent.
			switch(amount)
			{
			case 20:
				cost = TierOnePurchase;
				break;
			case 36:
				cost = TierTwoPurchase;
				break;
			case 160:
				cost = TierThreePurchase;
				break;
			case 360:
				cost = TierFourPurchase;
				break;
			}
		}
		else
		{
			switch(amount)
			{
			case 10000:
				cost = TierOnePurchase;
				break;
			case 18000:
				cost = TierTwoPurchase;
				break;
			case 80000:
				cost = TierThreePurchase;
				break;
			case 180000:
				cost = TierFourPurchase;
				break;
			}
		}
		
		SwrveComponent.Local.Swrve_AddBuyInEvent("IAP",premium ? "Spacebucks" : "Credits",amount,cost,"USD");
		PostedEvent();
	}
	
	public static void ReportCreditsEarned(int amount)
	{
		SwrveComponent.Local.Swrve_AddCurrencyGivenEvent("Credits",amount);
	}

	#endregion

	#region Global Session
    void Start()
    {
		// Guards against adding a start while one is already pending.
		if(!mSendingStart)
		{
			mSendingStart = true;
        	SessionStart();
		}
    }
	
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			// A session is ended only if one was started. The queued events are then posted with
			// the player id and app version.
			if(mSession)
			{
				SwrveComponent.Local.Swrve_AddSessionEnd();
				mSession = false;
				SwrveComponent.Local.Swrve_PostEvents(GlobalAccess.UniqueID,mAppVersion);
			}
		}
		else
		{
			// On resume, a start is scheduled only if none is pending or active. Invoke calls the
			// method by name after 1.5 s, so renaming SessionStart would silently stop sessions
			// from starting.
			if( (!mSendingStart && !mSession) )
			{
				mSendingStart = true;
				
				Invoke("SessionStart",1.5f);
			}
		}
	}
	
	void SessionStart()
	{
		SwrveComponent.Local.Swrve_AddSessionStart();
		// Clears the pending flag and marks the session active, which lets the next pause end it.
		mSendingStart = false;
		mSession = true;
		
		Debug.Log(Time.frameCount + ": Added session start");
	}

	#endregion
	
	#region Regular Posts
	public static void PostedEvent()
	{
		mPostTimer = 3f;
	}
	
	void Update()
	{
	}
	#endregion
}
