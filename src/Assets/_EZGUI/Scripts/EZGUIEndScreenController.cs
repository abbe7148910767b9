/*
 * Runs the results screen after a level. AnLevelHasCleared fills in the stats, applies experience,
 * records the fractions the experience bar should animate between, and then arms a ten-frame
 * countdown. When that countdown ends, Update prepares the normal or boss credit rows, which slide
 * in on staggered delays and set a phase timer. Update then drives a state machine: counting
 * credits, filling the experience bar, an optional level-up panel, and finally the end state. A
 * tween wait pauses the machine between phases, and GoToEndOfResults cuts the running timer short.
 * The onward buttons stay tinted until the end state, and the navigation methods act only once it
 * is reached.
 */
using System;
using System.Linq;
using UnityEngine;

public class EZGUIEndScreenController : MonoBehaviour
	{
		public float twoStars;
		public float threeStars;
		
		public bool dontGiveExp;
		
		public EZGUIController MainController;
		
		public Color DarkColor;
		public Color LightColor;
		
		public UIButton ExpBarTotal;
		public UIButton ExpBarBase;
		public UIButton ExpBarNew;
		
		public UIPanel CockBlockPanel;
		public UIPanel LevelUpPanel;
		
		public SpriteText LevelName;
		public SpriteText StatsDescText;
		public SpriteText StatsActText;
		public SpriteText ModuleInfoText;
		
		public GameObject CreditsCollected;
		public SpriteText CreditsCollectedAmount;
		public GameObject CreditsDeath;
		public SpriteText CreditsDeathText;
		public SpriteText CreditsDeathAmount;
		public GameObject CreditsModule;
		public SpriteText CreditsModuleText;
		public SpriteText CreditsModuleAmount;
		public GameObject CreditsTotal;
		public SpriteText CreditsTotalAmount;
		
		public GameObject CreditsBossBonus;
		public SpriteText CreditsBossText;
		public SpriteText CreditsBossAmount;
		public GameObject CreditsTotalBoss;
		public SpriteText CreditsTotalBossAmount;
		public GameObject CreditsTroids;
		public SpriteText CreditsTroidsAmount;
		
		public Color CreditNotGetTint;
		public float CreditInitPosX;
		public float CreditMoveBase;
		public float CreditMoveTime;
		public float CreditMoveWait;
		public EZAnimation.EASING_TYPE CreditEaseType;
		
		public UIButton[] onwardsButtons;
		
		public UIRadioBtn PlayRadio;
		public UIRadioBtn ShopRadio;
		public Color waitColor;
		
		/// <summary>
		/// Bonus table used by PrepareCreditsDefault. It needs at least one entry, because entry 0
		/// is read without a check and also serves every life count above its own.
		/// </summary>
		public DeathAmountCreditMult[] deathMultipliers;
		
		/// <summary>
		/// Gates the whole state machine in Update; it is set once the credit rows are prepared and
		/// cleared on reaching END.
		/// </summary>
		private bool doItFromBeginning;
		/// <summary>
		/// While set, Update counts tweenTimer down instead of the phase timer. It is cleared only
		/// from inside that countdown, so tweenTimer must be above zero whenever this is set.
		/// </summary>
		private bool Waiting;
		/// <summary>
		/// Set by GoToEndOfResults to zero the running timer. Phase changes clear it but a tween
		/// wait does not, so a skip pressed during a wait also ends the phase that follows.
		/// </summary>
		private bool WantEnd;
		
		private int PlayerLevelBefore;
		private int PlayerLevelAfter;
		
		private float ExpExpModule;
		private float ExpTotal;
		
		private float TroidsGathered;
		private float ClearSeconds;
		private float DeathCount;
		private float LifeCount;
		
		/// <summary>
		/// Experience bar fractions of the current level, from 0 to 1. startRatio and endRatio are
		/// the values before and after the gain, moveRatio is the distance the bar travels
		/// (wrapping past 1 on a level up), and currentRatio and prevRatio are the animated values
		/// for this frame and the last.
		/// </summary>
		private float prevRatio;
		private float currentRatio;
		private float startRatio;
		private float endRatio;
		private float moveRatio;
		
		private EndScreenState mahState;
		
		private float mahTimer;
		private float tweenTimer;
		public float TweenTime;
		public float GiveExpTime;
		public float LevelUpTime;

		private bool doLevelUpJingle;
		/// <summary>
		/// Frames left before the credit rows are prepared; zero means nothing is pending.
		/// </summary>
		private int levelclearedsopreparecredits = 0;

        public int levelsBetweenInterstitials = 2;

		/// <summary>
		/// One row of the life-bonus table: the life count it matches and the fraction of collected
		/// loot it awards.
		/// </summary>
		[System.Serializable]
		public class DeathAmountCreditMult
		{
			public int deaths;
			public float mult;
		}
		
		/// <summary>
		/// Phases Update steps through in order: COUNTCREDITS, GIVEPLAYEREXP, LEVELUP, then END,
		/// which unlocks the navigation methods.
		/// </summary>
		public enum EndScreenState
		{
			IDLE = 0,
			LEVELCOMPLETE,
			COUNTCREDITS,
			GIVEPLAYEREXP,
			LEVELUP,
			END,
		}
		
		/// <summary>
		/// Clear time of the most recent results in the form "m:ss", kept static so it outlives
		/// this screen.
		/// </summary>
		public static string lastTime = "20:00";
		
		private void Awake()
		{
			PlayerLevelBefore = 0;
			PlayerLevelAfter = 0;
			
			ExpExpModule = 0;
			// Starts at 1 rather than 0, matching the rule AnLevelHasCleared keeps for the
			// experience total.
			ExpTotal = 1;
			
			TroidsGathered = 0;
			ClearSeconds = 0;
			DeathCount = 0;
			LifeCount = 0;
			
			doItFromBeginning = false;
			Waiting = false;
			WantEnd = false;
			
			mahState = EndScreenState.IDLE;
			
			mahTimer = 0;
			tweenTimer = TweenTime;
			
			prevRatio = 0;
			currentRatio = 0;
			startRatio = 0;
			endRatio = 0;
			moveRatio = 0;
		}
		
		private void Update()
		{	
			if(doItFromBeginning)
			{
				if(!Waiting)
				{
					// A skip request zeroes only a timer that is still running; the phase change
					// below then happens on this same frame.
					if(mahTimer > 0)
					{
						mahTimer -= Time.deltaTime;
						if(mahTimer <= 0 || WantEnd)
						{
							mahTimer = 0;
						}
					}
					
					switch(mahState)
					{
						// Leaves this phase once the credit rows have finished sliding in, then
						// pauses for a tween before filling the bar.
						case EndScreenState.COUNTCREDITS:
							if(mahTimer <= 0)
							{
								mahState = EndScreenState.GIVEPLAYEREXP;
								WantEnd = false;
								mahTimer = GiveExpTime;
								Waiting = true;
								
                                tweenTimer = TweenTime;
							}
							break;
						case EndScreenState.GIVEPLAYEREXP:
							if(mahTimer <= 0)
							{
								// Levels are compared after CommitExp. A boss that gives
								// experience shows the level-up panel even with no level change,
								// and both bars are then snapped so the new bar alone shows
								// endRatio.
								if(PlayerLevelAfter > PlayerLevelBefore
									|| (GUIAccess.WasBoss && !dontGiveExp))
								{
									SoundManager.Play(MusicNames.ReachedLevel);
									Debug.Log("Level Up");
									CockBlockPanel.BringIn();
									LevelUpPanel.BringIn();
									
									PlayerPrefs.SetInt("LevelUpDialogShouldHappen", 666);
								
									ExpBarBase.width = 0;
									ExpBarBase.SetSize(ExpBarBase.width, ExpBarBase.height);
									
									ExpBarNew.width = ExpBarTotal.width * endRatio;
									ExpBarNew.SetSize(ExpBarNew.width, ExpBarNew.height);
									
									doLevelUpJingle = true;
								}
								
								mahState = EndScreenState.LEVELUP;
								WantEnd = false;
								mahTimer = LevelUpTime;
								Waiting = true;
							
							    tweenTimer = TweenTime;
							}
							else if(!dontGiveExp)
							{
								// Advances by the share of GiveExpTime this frame used, so the bar
								// covers moveRatio over the phase. Example: start 0.8 and end 0.3
								// give moveRatio 0.5, so the value climbs to 1, wraps back near 0
								// and settles near 0.3.
								currentRatio += (Time.deltaTime / GiveExpTime) * moveRatio;
								if(currentRatio >= 1)
								{
									currentRatio -= 1;
								}
								
								// A drop against last frame can only come from the wrap above, so
								// the old base segment is hidden and the new bar alone starts
								// again from the left.
								if(currentRatio < prevRatio)
								{
									// ITS MOVING FROM A LOW QUOTIENT TO A HIGH QUOTIENT
									// JUST POP IT TO 0 TO RESET THE TIME
									ExpBarBase.width = 0;
									ExpBarBase.SetSize(ExpBarBase.width, ExpBarBase.height);
								}
								// Remembered so the next frame can detect a wrap.
								prevRatio = currentRatio;
								
								ExpBarNew.width = ExpBarTotal.width * currentRatio;
								ExpBarNew.SetSize(ExpBarNew.width, ExpBarNew.height);
							}
							break;
						case EndScreenState.LEVELUP:
							// Without a level-up panel there is nothing to wait for, so this phase
							// ends on the same frame.
							if(!doLevelUpJingle)
								mahTimer = 0;
							
							if(mahTimer <= 0)
							{
								if(doLevelUpJingle)
								{
                                    OpenGraphCentral.ReachedLevelST(GUIAccess.PlayerLevel - 1);
									CockBlockPanel.Dismiss();
									LevelUpPanel.Dismiss();
									doLevelUpJingle = false;
								}
								mahState = EndScreenState.END;
								// Turns the machine off; the tint block below still runs on this
								// frame, so the onward buttons turn white here.
								doItFromBeginning = false;
							}
							break;
					}
				}
				else
				{
					// Tween wait between phases; a skip request ends it at once.
					if(tweenTimer > 0)
					{
						tweenTimer -= Time.deltaTime;
						if(tweenTimer <= 0 || WantEnd)
						{
							tweenTimer = 0;
							Waiting = false;
						}
					}
				}
				
				if(mahState == EndScreenState.END)
				{
				    for (int i = 0; i < onwardsButtons.Length ; i++)
                    {
                        if (onwardsButtons[i] != null)
                        {
                            onwardsButtons[i].SetColor(Color.white);
                        }
                    }
				}
				else
				{
				    for (int i = 0; i < onwardsButtons.Length ; i++)
                    {
                        if (onwardsButtons[i] != null)
                        {
                            onwardsButtons[i].SetColor(waitColor);
                        }
                    }	
				}
			}
			
			// Counts down one per frame after AnLevelHasCleared arms it. On the tenth frame the
			// credit rows are filled and set moving, and the state machine starts with mahState
			// already at COUNTCREDITS.
			if (levelclearedsopreparecredits > 0)
			{
				levelclearedsopreparecredits--;
				if (levelclearedsopreparecredits == 0)
				{
					if (GUIAccess.WasBoss)
					{
						PrepareCreditsBoss();
					}
					else
					{
						PrepareCreditsDefault();
					}
					doItFromBeginning = true;
				}
			}
		}
		
		public void DismissTierUp()
		{
		}
		
		/// <summary>
		/// Fills the results screen for the level just left, where trueWin marks a finished run.
		/// Any experience is added and committed here straight away; Update only animates the bar
		/// afterwards from the stored fractions.
		/// </summary>
		public void AnLevelHasCleared(bool trueWin)
		{
			EZGUIFade.FadeTo(Color.clear, 0);
			
			if (trueWin)
			{
				SharingController.NewResultToShare();
                if (GUIAccess.WasBoss == false)
                {
                    OpenGraphCentral.CompleteStageST(GlobalAccess.LevelDifficulty == LevelDifficulties.Hard);
                }
			}
			else
			{
				SharingController.NoSharePls();
			}
			
			// The cleared flag is read here before it is written below, so the first clear of a
			// boss still gives experience and later clears do not.
			if(!trueWin
				|| EZGUICharacterFieldController.isTimeForBoss
				|| (GUIAccess.WasBoss && PlayerPrefs.GetInt("StoryLevelCleared" + GlobalAccess.BossName.ToLower().Trim(), 0) > 0) )
			{
				dontGiveExp = true;
			}
			else
			{
				dontGiveExp = false;
			}
			
			if(trueWin
				&& GUIAccess.WasBoss && PlayerPrefs.GetInt("StoryLevelCleared" + GlobalAccess.BossName.ToLower().Trim(), 0) == 0)
			{
				PlayerPrefs.SetInt("StoryLevelCleared" + GlobalAccess.BossName.ToLower().Trim(), 1);
			}
			
			if(GUIAccess.WasBoss)
			{
				LevelName.Text = GlobalAccess.BossName.ToUpper() + (trueWin ? string.Empty : "(DID NOT FINISH)");
			}
			else
			{
				LevelName.Text = GUIAccess.LevelName.ToUpper() + (trueWin ? string.Empty : "(DID NOT FINISH)");
			}
			
			ExpExpModule = trueWin ? GUIAccess.EndExp.BoostExp : 0; 
			ExpTotal = trueWin ? GUIAccess.EndExp.TotalExp : 0;
			
			// Never use a total of 0 experience
			if(ExpTotal <= 0)
				ExpTotal = 1;
			
			PlayerLevelBefore = GUIAccess.PlayerLevel;
			
			// The base bar shows progress before the gain, and the new bar starts empty.
			startRatio = GUIAccess.ExpToLevelRatio;
			ExpBarBase.width = ExpBarTotal.width * startRatio;
			ExpBarBase.SetSize(ExpBarBase.width, ExpBarBase.height);
			
			ExpBarNew.SetSize(0, ExpBarNew.height);
			
			if(!dontGiveExp)
			{
				moveRatio = 0;
				
				GUIAccess.AddExp(ExpTotal);
				endRatio = GUIAccess.ExpToLevelRatio;
								
				// A lower end fraction means the level rolled over, so the travel is the rest of
				// the old level plus the part of the new one. Example: 0.8 to 0.3 gives 0.2 + 0.3
				// = 0.5.
				if(endRatio < startRatio)
				{
					moveRatio += endRatio;
					moveRatio += 1 - startRatio;
				}
				else
				{
					moveRatio = endRatio - startRatio;
				}
			}
			else
			{
				// No gain, so the bar holds still at its starting fraction.
				endRatio = startRatio;
				moveRatio = 0;
			}
			
			prevRatio = startRatio;
			currentRatio = startRatio;
			
			GUIAccess.CommitExp();
			PlayerLevelAfter = GUIAccess.PlayerLevel;
			
			DeathCount = GUIAccess.Deaths;
			LifeCount = GUIAccess.Lives;
			ClearSeconds = GUIAccess.ClearTime;
			
			Waiting = false;
			WantEnd = false;
			
			mahState = EndScreenState.COUNTCREDITS;
			
			int mins = 0;
			int secs = 0;
			// Splits the clear time into minutes and whole seconds. Example: 125.7 seconds leaves
			// mins 2 and secs 5, shown as "2 : 05" and stored in lastTime as "2:05".
			while (ClearSeconds >= 60)
			{
				mins++;
				ClearSeconds -= 60;
			}
			
			secs = (int)ClearSeconds;
			string timeD	= "TIME";
			if(secs < 10)
			{
				timeD = mins.ToString() + " : 0" + secs.ToString();
			}
			else
			{
				timeD = mins.ToString() + " : " + secs.ToString();
			}
			
			StatsDescText.Text = trueWin ? "PLAYER DEATHS:\nCOMPLETION TIME:" : "PLAYER DEATHS:";
			string starRed = "*";
			float loot = (GUIAccess.EndLoot.CollectedRatio * 100 - GUIAccess.Deaths * 10);
			Debug.Log("Points from Loot: " + (GUIAccess.EndLoot.CollectedRatio * 100));
			Debug.Log("Penalty from Deaths: -" + (GUIAccess.Deaths * 10));
			if (loot >= twoStars)
			{
				starRed = "**";
			}
			if (loot >= threeStars)
			{
				starRed = "***";
			}
			StatsActText.Text = trueWin ? DeathCount.ToString() + "\n" + timeD : DeathCount.ToString();
			lastTime = timeD;
			if(secs < 10)
				lastTime = mins.ToString() + ":0" + secs.ToString();
			else
				lastTime = mins.ToString() + ":" + secs.ToString();
			
			if(GUIAccess.WasBoss)
			{
				ModuleInfoText.Text = "BOSS";
			}
			else
			{
				if(GlobalAccess.LevelDifficulty == LevelDifficulties.Hard)
				{
					ModuleInfoText.Text = "HARD\nCORE";
				}
				else
				{
					ModuleInfoText.Text = "CASUAL";
				}
				
				if(ExpExpModule > 0)
				{
					ModuleInfoText.Text = "EXPERIENCE BOOSTER ACTIVE";
				}
				else
				{
					ModuleInfoText.Text = "EXPERIENCE BOOSTER NOT ACTIVE";
				}
			}
			
			// Every credit row is put back at the start x so the Prepare methods can slide it to x
			// = 0. Rows a Prepare method does not animate stay here.
			Vector3 pos = CreditsCollected.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsCollected.transform.localPosition = pos;
			
			pos = CreditsDeath.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsDeath.transform.localPosition = pos;
			
			pos = CreditsModule.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsModule.transform.localPosition = pos;
			
			pos = CreditsTotal.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsTotal.transform.localPosition = pos;
			
			pos = CreditsBossBonus.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsBossBonus.transform.localPosition = pos;
			
			pos = CreditsTotalBoss.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsTotalBoss.transform.localPosition = pos;
			
			pos = CreditsTroids.transform.localPosition;
			pos.x = CreditInitPosX;
			CreditsTroids.transform.localPosition = pos;

			// IMPORTANT!!!
			// Last line of method, do NOT change! If absolutely necessary, place after all variables and animations have been set up
			levelclearedsopreparecredits = 10;
		}
		
		/// <summary>
		/// Fills the credit rows for a normal level, adds the life and booster bonuses to the
		/// balance, reports the total, and starts each row sliding in. It leaves mahTimer at the
		/// moment the last row lands, which is when COUNTCREDITS ends.
		/// </summary>
		public void PrepareCreditsDefault()
		{
			TroidsGathered = GUIAccess.EndLoot.Collected;
			
			// Score multiplier from the number of deaths
			int deathCredits = 0;
			bool awardDeath = false;
			string deathMultiText = string.Empty;
			// A life count above entry 0's count uses entry 0; otherwise only an exact match pays,
			// and the last matching entry wins. Casual difficulty halves the fraction. Example:
			// mult 0.5 with 200 collected gives 100 credits at "(+50%)" on hard and 50 at "(+25%)"
			// on casual.
			if(LifeCount > deathMultipliers[0].deaths)
			{
				deathCredits = GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? (int)(GUIAccess.EndLoot.Collected * deathMultipliers[0].mult) : (int)(GUIAccess.EndLoot.Collected * deathMultipliers[0].mult * 0.5f);
				deathMultiText = " (+" + (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? ((int)(deathMultipliers[0].mult * 100)).ToString() : ((int)(deathMultipliers[0].mult * 0.5f * 100)).ToString()) + "%)";
				awardDeath = true;
			}
			else
			{
				for(int i = 0; i < deathMultipliers.Length; i++)
				{
					if(LifeCount == deathMultipliers[i].deaths)
					{
						deathCredits = GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? (int)(GUIAccess.EndLoot.Collected * deathMultipliers[i].mult) : (int)(GUIAccess.EndLoot.Collected * deathMultipliers[i].mult * 0.5f);
						deathMultiText = " (+" + (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? ((int)(deathMultipliers[i].mult * 100)).ToString() : ((int)(deathMultipliers[i].mult * 0.5f * 100)).ToString()) + "%)";
						awardDeath = true;
					}
				}
			}
			
			CreditsCollectedAmount.Text = "+" + TroidsGathered.ToString();
			
			if(awardDeath)
			{
				MoneySyncer.AddEarnedCredits(deathCredits);
				GUIAccess.SpaceDollars += deathCredits;
				CreditsDeathAmount.Text = "+" + deathCredits.ToString();
				CreditsDeathText.Text = "Life Pods left: " + LifeCount.ToString() + deathMultiText;
				if(CreditsDeath.GetComponent<UIButton>() != null)
				{
					CreditsDeath.GetComponent<UIButton>().SetColor(Color.white);
				}
				CreditsDeathAmount.SetColor(Color.white);
				CreditsDeathText.SetColor(Color.white);
			}
			else
			{
				CreditsDeathAmount.Text = "+0";
				CreditsDeathText.Text = "Life Pods left: " + LifeCount.ToString() + deathMultiText;
				if(CreditsDeath.GetComponent<UIButton>() != null)
				{
					CreditsDeath.GetComponent<UIButton>().SetColor(CreditNotGetTint);
				}
				CreditsDeathAmount.SetColor(CreditNotGetTint);
				CreditsDeathText.SetColor(CreditNotGetTint);
				
			}
			
			// Credits booster bonus
			int boostCredits = GUIAccess.EndLoot.FromBoost;
			// Booster credits come ready-made from the loot result, and any positive amount marks
			// the booster as active.
			bool awardBoost = boostCredits > 0;
			
			if(awardBoost)
			{
				MoneySyncer.AddEarnedCredits(boostCredits);
				GUIAccess.SpaceDollars += boostCredits;
				CreditsModuleAmount.Text = "+" + boostCredits.ToString();
				CreditsModuleText.Text = "Credits Booster Active";
				if(CreditsModule.GetComponent<UIButton>() != null)
				{
					CreditsModule.GetComponent<UIButton>().SetColor(Color.white);
				}
				CreditsModuleAmount.SetColor(Color.white);
				CreditsModuleText.SetColor(Color.white);
			}
			else
			{
				CreditsModuleAmount.Text = "+0";
				CreditsModuleText.Text = "Credits Booster Inactive";
				if(CreditsModule.GetComponent<UIButton>() != null)
				{
					CreditsModule.GetComponent<UIButton>().SetColor(CreditNotGetTint);
				}
				CreditsModuleAmount.SetColor(CreditNotGetTint);
				CreditsModuleText.SetColor(CreditNotGetTint);
			}
			
			
			
			
			// The total row and the analytics report use the same sum of the three rows above it.
			CreditsTotalAmount.Text = (TroidsGathered + deathCredits + boostCredits).ToString();
            StoreAnalytics.ReportCreditsEarned((int)TroidsGathered + deathCredits + boostCredits);
			
			Vector3 pos = CreditsCollected.transform.localPosition;
			pos.x = 0;			
			// Row n of 4 starts after CreditMoveBase plus n waits plus n - 1 moves, so each row
			// begins one wait after the previous one lands. Example: base 0.5, wait 0.2 and move
			// 0.3 give starts at 0.7, 1.2, 1.7 and 2.2.
			AnimatePosition.Do(CreditsCollected, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait), null, null);
			
			pos = CreditsDeath.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsDeath, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 2 + CreditMoveTime), null, null);
			
			pos = CreditsModule.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsModule, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 3 + CreditMoveTime * 2), null, null);
			
			pos = CreditsTotal.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsTotal, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 4 + CreditMoveTime * 3), null, null);
			
			// End of the last slide: with the numbers above, 2.2 + 0.3 = 2.5 seconds.
			mahTimer = CreditMoveBase + CreditMoveWait * 4 + CreditMoveTime * 4;
		}
		
		/// <summary>
		/// Boss version of the credit rows. The life bonus is always shown as zero, a boss reward
		/// row and its own total take the place of the normal total, and a troids row may follow;
		/// each continues the same stagger.
		/// </summary>
		public void PrepareCreditsBoss()
		{
			TroidsGathered = GUIAccess.EndLoot.Collected;
			
			// Score multiplier from the number of deaths
			int deathCredits = 0;
			CreditsCollectedAmount.Text = "+" + TroidsGathered.ToString();
			
			CreditsDeathAmount.Text = "+0";
			CreditsDeathText.Text = "No bonus on Boss";
			if(CreditsDeath.GetComponent<UIButton>() != null)
			{
				CreditsDeath.GetComponent<UIButton>().SetColor(CreditNotGetTint);
			}
			CreditsDeathAmount.SetColor(CreditNotGetTint);
			CreditsDeathText.SetColor(CreditNotGetTint);
			
			// Credits booster bonus
			int boostCredits = GUIAccess.EndLoot.FromBoost;
			bool awardBoost = boostCredits > 0;
			
			if(awardBoost)
			{
				MoneySyncer.AddEarnedCredits(boostCredits);
				GUIAccess.SpaceDollars += boostCredits;
				CreditsModuleAmount.Text = "+" + boostCredits.ToString();
				CreditsModuleText.Text = "Credits Booster Active";
				if(CreditsModule.GetComponent<UIButton>() != null)
				{
					CreditsModule.GetComponent<UIButton>().SetColor(Color.white);
				}
				CreditsModuleAmount.SetColor(Color.white);
				CreditsModuleText.SetColor(Color.white);
			}
			else
			{
				CreditsModuleAmount.Text = "+0";
				CreditsModuleText.Text = "Credits Booster Inactive";
				if(CreditsModule.GetComponent<UIButton>() != null)
				{
					CreditsModule.GetComponent<UIButton>().SetColor(CreditNotGetTint);
				}
				CreditsModuleAmount.SetColor(CreditNotGetTint);
				CreditsModuleText.SetColor(CreditNotGetTint);
			}
			
			
			Vector3 pos = CreditsCollected.transform.localPosition;
			pos.x = 0;						
			AnimatePosition.Do(CreditsCollected, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait), null, null);
			
			pos = CreditsDeath.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsDeath, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 2 + CreditMoveTime), null, null);
			
			pos = CreditsModule.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsModule, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 3 + CreditMoveTime * 2), null, null);
			
			// A null reward shows the boss as already defeated and adds nothing to the total.
			AtomicBossReward ar = BossRewards.GetReward();
			if (ar != null)
			{
				CreditsBossText.Text = "Defeat Boss Bonus:";
				CreditsBossAmount.Text = "+" + ar.CreditReward.ToString();
				
				if(CreditsBossBonus.GetComponent<UIButton>() != null)
				{
					CreditsBossBonus.GetComponent<UIButton>().SetColor(Color.white);
				}
				CreditsBossText.SetColor(Color.white);
				CreditsBossAmount.SetColor(Color.white);
			}
			else
			{
				CreditsBossText.Text = "Boss Already Defeated";
				CreditsBossAmount.Text = "+0";
				
				if(CreditsBossBonus.GetComponent<UIButton>() != null)
				{
					CreditsBossBonus.GetComponent<UIButton>().SetColor(CreditNotGetTint);
				}
				CreditsBossText.SetColor(CreditNotGetTint);
				CreditsBossAmount.SetColor(CreditNotGetTint);
			}
			
			CreditsTotalBossAmount.Text = (TroidsGathered + deathCredits + boostCredits + (ar!=null ? ar.CreditReward : 0)).ToString();
            StoreAnalytics.ReportCreditsEarned((int)TroidsGathered + deathCredits + boostCredits + (ar != null ? ar.CreditReward : 0));
			
			pos = CreditsBossBonus.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsBossBonus, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 4 + CreditMoveTime * 3), null, null);
			
			pos = CreditsTotalBoss.transform.localPosition;
			pos.x = 0;			
			AnimatePosition.Do(CreditsTotalBoss, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 5 + CreditMoveTime * 4), null, null);
			
			// The phase timer ends when the last moving row lands: after six rows when troids are
			// awarded, otherwise after five.
			if (ar != null)
			{
				if(ar.TroidReward > 0)
				{
					CreditsTroidsAmount.Text = "+" + ar.TroidReward.ToString();
					pos = CreditsTroids.transform.localPosition;
					pos.x = 0;			
					AnimatePosition.Do(CreditsTroids, EZAnimation.ANIM_MODE.To, pos, EZAnimation.GetInterpolator(CreditEaseType), CreditMoveTime, (CreditMoveBase + CreditMoveWait * 6 + CreditMoveTime * 5), null, null);
					mahTimer = CreditMoveBase + CreditMoveWait * 6 + CreditMoveTime * 6;
				}
				else
				{
					mahTimer = CreditMoveBase + CreditMoveWait * 5 + CreditMoveTime * 5;
				}
			}
			else
			{
				mahTimer = CreditMoveBase + CreditMoveWait * 5 + CreditMoveTime * 5;
			}
		}
		
		/// <summary>
		/// Only raises a flag; Update applies it to whichever timer is running.
		/// </summary>
		public void GoToEndOfResults()
		{
			WantEnd = true;
		}
		
		/// <summary>
		/// Navigation waits for END, and earlier presses are ignored.
		/// </summary>
		public void GoToMainMenu()
		{
			if(mahState == EndScreenState.END)
				MainController.GoToMainMenu();
		}		
		
		public void GoToShop()
		{
			if(mahState == EndScreenState.END)
			{
				MainController.GoToShopMenu();
				ShopRadio.Value = true;
				EZGUIStoryController.sRefresh();
			}
		}
		
		public void NewLevel()
		{
			if(mahState == EndScreenState.END)
			{
				EZGUIFade.FadeTo(Color.black, 0);
				MainController.GoToLevelMenu();
				PlayRadio.Value = true;
				EZGUIStoryController.sRefresh();

                // Counts NewLevel calls in PlayerPrefs. When the count reaches
                // levelsBetweenInterstitials it resets to 0 and, on Android, an offer is shown;
                // with the default of 2, this happens every second call.
                int interstitialsCounter = PlayerPrefs.GetInt("InterstitialLevelsCounter", 0);
                interstitialsCounter++;
                if (interstitialsCounter >= levelsBetweenInterstitials)
                {
                    PlayerPrefs.SetInt("InterstitialLevelsCounter", 0);

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        MegatroidW3iHandler.ShowFeaturedW3iOffer();
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("InterstitialLevelsCounter", interstitialsCounter);
                }
			}
		}
		
		/// <summary>
		/// Boss levels go through the boss loading sequence, while other levels return to the game
		/// through the main controller.
		/// </summary>
		public void PlayLevelAgain()
		{
			if(mahState == EndScreenState.END)
			{
				if(GUIAccess.WasBoss)
				{
					EZGUIController.GoToLoadingLevelST();
					EZGUILoadingScreenController.StartLoadingSequenceBossST(
						true
						, GlobalAccess.BossName
						, "AGAIN!"
						, EZGUIController.GetGoToGame());
				}
				else
				{
				    MainController.GoToGameFromEndScreen();	
				}
			}
		}
	}
