/*
 * Handles the game-over life refill, which costs 2 premium currency, and the in-app purchase
 * offered when the player lacks it. PressRefill either spends the 2 and restores lives, or shows a
 * yes/no popup whose yes calls BuyMore. BuyMore starts a store purchase with YesBuyed as the
 * callback; a success credits iap.amount and, if Buying is still set, spends 2 and refills. Update
 * mirrors the lives count into lives_text and, after an Android resume or focus gain, cancels a
 * purchase that is still pending.
 */
using UnityEngine;

public class RefillController : MonoBehaviour
{
	public void PressRefill()
	{
		// With 5 currency the refill leaves 3; the cost is taken from the local balance and
		// reported to MoneySyncer as a negative earning.
		if (GUIAccess.PremiumCash >= 2)
		{
            StoreAnalytics.ReportLifeRefill(2);
			
			GUIAccess.PremiumCash -= 2;
			MoneySyncer.AddEarnedSpacebucks(-2);
			
			EZGUIPopups.DismissGO();
			GlobalAccess.Restore();
			LivesController.ResetLives();
			OpenGraphCentral.RefilledLifePodsST();
        }
		else
		{
            FunnelFlagAnalytics.GameOverRefill();
			
			EZGUIPopups.DismissGO();
			EZGUIPopups.DisplayYesNoPopupST("INSUFFICIENT SPACEBUCKS",
				"Not enough SpaceBucks! Would you like to buy more?", "YES", "NO",  BuyMore, GoBack);
		}
	}
	
	public MoneyIAP iap;
	public SpriteText lives_text;
	private bool Buying = false;
	/// <summary>
	/// Shown by Start until Update reads the real count from LivesController.
	/// </summary>
	private int prev_lives = 5;
	
	private bool shouldcheckifbackfromandroidwithoutbuy = false;
	
	//------------------------------------
	void Start()
	{
		lives_text.Text = prev_lives.ToString();
	}
	
	//------------------------------------
	void Update()
	{
		if(prev_lives != LivesController.LivesLeft()){
			
			prev_lives = LivesController.LivesLeft();
			
			// A negative count shows "OUT", while 0 still shows "0".
			if(prev_lives >= 0){
				lives_text.Text = prev_lives.ToString();
			}
			else{
				lives_text.Text = "OUT";
			}
		}
		
		//Account for satan
		if(shouldcheckifbackfromandroidwithoutbuy)
		{
			
			shouldcheckifbackfromandroidwithoutbuy = false;
			
		    // The flag is consumed once per resume, and the purchase is cancelled only while
		    // Buying is still set.
		    if(Buying){
		
			    MegatroidIAPHandler.CancelPurchaseAndroid();
		    }
	    }
	}
	
	//------------------------------------
	void OnApplicationPause(bool pause) 
	{
	    if(!pause) 
		{   
		    
			if(Application.platform == RuntimePlatform.Android) 
			{
			    shouldcheckifbackfromandroidwithoutbuy = true;
			}
	    }
	}
	
	//Account for satan
	void OnApplicationFocus(bool focus) 
	{
	    if(focus) 
		{   
		    
			if(Application.platform == RuntimePlatform.Android) 
			{
			    shouldcheckifbackfromandroidwithoutbuy = true;
			}
	    }
	}
	
	public void TimeoutReturn()
	{
		EZGUIPopups.DisplayGOPopupST();
	}

	public void BuyMore()
	{
		EZGUIPopups.DisplayBlockST();
		
		if(Application.platform == RuntimePlatform.Android)
		{
            Buying = MegatroidIAPHandler.PurchaseProduct(iap.AndroidProductID, YesBuyed);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
            Buying = MegatroidIAPHandler.PurchaseProduct(iap.iOSProductID, YesBuyed);
        }
        else
		{
            // Platforms other than Android and iPhone skip the store and run the success path at
            // once.
            Buying = true;
            YesBuyed(MegatroidIAPHandler.PurchaseResult.SUCCEEDED);
            return;
        }
        
		// PurchaseProduct returned false, so the block is removed and the game-over popup comes
		// back.
		if(!Buying){
			
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Can't purchase right now.");
			EZGUIPopups.DismissBlock();
			GoBack();
        }
	}

    public void YesBuyed(MegatroidIAPHandler.PurchaseResult result)
	{
        if(result == MegatroidIAPHandler.PurchaseResult.SUCCEEDED)
		{
            GUIAccess.PremiumCash += iap.amount;
			
			MoneySyncer.AddEarnedSpacebucks(iap.amount);
			
			FunnelFlagAnalytics.ReportSpacebuckPurchase(iap.amount);
			
			// PressExitLevel clears Buying, so a purchase that finishes after the exit only
			// credits the currency. Otherwise, buying 10 with 0 in hand leaves 8 after the refill.
			if (Buying)
			{
                StoreAnalytics.ReportLifeRefill(2);
				
				GUIAccess.PremiumCash -= 2;
				MoneySyncer.AddEarnedSpacebucks(-2);
				
				GlobalAccess.Restore();
			    LivesController.ResetLives();
				
				SoundManager.Play(0);
			}
			
			Buying = false;
			EZGUIPopups.DismissBlock();
        }
        else
		{
			Buying = false;
			EZGUIPopups.DismissBlock();
			GoBack();
        }
	}
	
	public void GoBack(){
		
		EZGUIPopups.DisplayGOPopupST();
	}

	public void PressExitLevel(){
		
		FunnelFlagAnalytics.GameOverExit();
		
		EZGUIFade.FadeTo(Color.black, 0);
		
		SlowMoController.StopSlowMo();
		EZGUIPopups.DismissGO();
		Buying = false;
		GlobalAccess.SetNewLevel(true);
		GUIAccess.Deaths = Player.mDeaths;
		GUIAccess.Lives = 0;
		GUIAccess.ClearTime = Player.mWinTimer;
		GUIAccess.EndLoot = LootList.ReportWin();
		// The boss name is recorded when the level was a boss or pre-boss stage or WasBoss is set;
		// otherwise the level name is used.
		GUIAccess.LevelName = StateManager.IsBoss || StateManager.IsPreBossStage ||
			GUIAccess.WasBoss ?  GlobalAccess.BossName : GlobalAccess.LevelName;
		GUIAccess.LevelLength = GlobalAccess.LevelLength;
		GUIAccess.LevelDifficulty = GlobalAccess.LevelDifficulty;
		StateManager.ToEndScreen();
		EZGUIController.PlayerFinishedLevel(false);
	}
} //end class
