/*
 * A purchasable item whose owned count is kept in PlayerPrefs under "Has_" plus the GameObject
 * name. Buy checks IsAvailble first, raises the count, deducts both prices from MoneySyncer and
 * the GUIAccess balances, and adds up credits spent for an achievement.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public int mCost = 7500;
	
	public int mPremiumCost;
	public bool mModule;
	
	public string mShopName		= string.Empty;
	public string mDescription	= "LOLS";
	
	public void Buy()
	{
		if(	IsAvailble() )
		{
			PlayerPrefs.SetInt("Has_" + this.name, PlayerPrefs.GetInt("Has_" + this.name, 0) + 1);		

			MoneySyncer.AddEarnedSpacebucks(-mPremiumCost);
			GUIAccess.PremiumCash -= mPremiumCost;
			
			MoneySyncer.AddEarnedCredits(-mCost);
			GUIAccess.SpaceDollars -= mCost;
			
			// Achievement check
			int totalSpentOnItems		= PlayerPrefs.GetInt("TotalCreditsSpentOnItems",0);
						
			totalSpentOnItems			+= mCost;
			// Only the credit cost counts toward the total. For example, 495000 already spent plus
			// a 7500 item gives 502500, which triggers the report, and the report repeats on each
			// later purchase.
			if( totalSpentOnItems >= 500000 )
			{
				AchievementSystem.ReportTrigger(Achievements.BigSpender);
			}
	
			PlayerPrefs.SetInt("TotalCreditsSpentOnItems", totalSpentOnItems);
		}
	}
	
	public bool IsAvailble()
	{
		if(	GUIAccess.SpaceDollars < mCost ||
			GUIAccess.PremiumCash < mPremiumCost )
		{
			return false;
		}
			
		// Any owned copy blocks the purchase, so Buy only ever moves the count from 0 to 1.
		if( PlayerPrefs.GetInt("Has_" + this.name, 0) >= 1 )
		{
			return false;
		}
		
		return true;
	}
	
	public int AlreadyOwned()
	{
		return PlayerPrefs.GetInt("Has_" + this.name, 0);
	}
	
	public void ReduceAmount()
	{
		if( PlayerPrefs.GetInt("Has_" + this.name, 0) > 0)
		{
			PlayerPrefs.SetInt("Has_" + this.name, PlayerPrefs.GetInt("Has_" + this.name)-1);		
		}
	}
	
	public void Trash()
	{
		PlayerPrefs.SetInt("Has_" + this.name, 0);
	}
}
