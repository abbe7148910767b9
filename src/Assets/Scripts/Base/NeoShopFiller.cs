/*
 * Builds the list rows shown by each shop tab: premium stock from the wardrobe's store lists,
 * timed random stock from GUIAccess, upgrade chains whose ownership lives in PlayerPrefs,
 * boosters, and bank money packs. Each row is a clone of mListItemTemplate with an added
 * NeoShopData, and every fill ends by handing the finished array to the shop's RefreshShop and
 * selecting the first row if the shop has no selection. The static methods reach inspector
 * settings through Local, which Awake assigns, so Awake must run before any static fill is called.
 * Random weapons and armors share one refresh window measured from mLastTimeStamp. Update counts
 * it down and regenerates both lists when it runs out, and the timestamp is saved on quit and read
 * back in Awake. Paying for a reroll goes through a confirm popup and a processing popup before
 * both lists are regenerated.
 */
using UnityEngine;
using System;

/// <summary>
/// One upgrade chain, ordered from first to last step; each step counts as owned when PlayerPrefs
/// holds a value above 0 under its UniqueIDforPlayerPrefs.
/// </summary>
[System.Serializable]
public class UpgradeList {
	public UpgradeSomething[] LinearUpgrades;
}

public class NeoShopFiller : MonoBehaviour {
	/// <summary>
	/// Number of items requested from GUIAccess each time random weapons are regenerated;
	/// mNumberOfArmors does the same for armors.
	/// </summary>
	public int mNumberOfWeapons;
	public int mNumberOfArmors;
	/// <summary>
	/// Length of the random-stock window in minutes. Comparisons use the full float, but
	/// mRefreshSpan truncates it, so 2.5 gives a countdown based on 2 minutes while regeneration
	/// waits for 2.5.
	/// </summary>
	public float mMinutesForRefresh;
	public UIButton mRefreshButton;
	public SpriteText mRefreshTimer;
	private TimeSpan mRefreshSpan;
	/// <summary>
	/// Random-stock shops that Update and the paid reroll refill directly, without going through
	/// the Fill methods.
	/// </summary>
	public NeoShopBase RandWep;
	public NeoShopBase RandArm;
	/// <summary>
	/// Starter items that the inventory fills buy if they are not yet owned and always append as an
	/// extra row.
	/// </summary>
	public Weapon FirstWeapon;
	public Equipment FirstArmor;
	
	[HideInInspector]
	public DateTime mLastTimeStamp;
	public UpgradeList[] ListOfUpgradeLists;
	public GameObject mListItemTemplate;
	/// <summary>
	/// Last instance to run Awake; every static fill reads its template, settings and timestamp
	/// through this.
	/// </summary>
	private static NeoShopFiller Local;

	void Awake () {
		Local = this;
		
		// If no timestamp was saved, the fallback is the current time formatted as a long time
		// string, which parses to today at that time, so a first launch starts a full window. A
		// saved value uses the round-trip "o" format written in OnApplicationQuit.
		mLastTimeStamp = DateTime.Parse(PlayerPrefs.GetString("lastTimeStamp", DateTime.Now.ToLongTimeString()));
		// TimeSpan(hours, minutes, seconds); the int cast drops any fractional minutes.
		mRefreshSpan = new TimeSpan(0, (int)this.mMinutesForRefresh, 0);
	}

	/// <summary>
	/// Offers the weapons in store list 0 that are not owned. The first pass counts non-null,
	/// unowned entries so the array is sized exactly, and the second pass copies them in order. For
	/// example, [owned A, null, B, C] gives [B, C] before sorting. Every such entry must be a
	/// Weapon, or the cast throws.
	/// </summary>
	public static void FillAsPremiumWeapon(NeoShopBase shop) {
		Item[] premWP = NeoShopController.Wardrobe().mStoreList[0].mEquipments;
		int myAmount = 0;
		for(int q = 0; q < premWP.Length; q++) {
				if(premWP[q] != null) {
				if(premWP[q].AlreadyOwned() < 1) {
				myAmount++;
				}
			}
		}
		Weapon[] premWeapons = new Weapon[myAmount];
		for(int q = 0, r = 0; q < premWP.Length && r < myAmount; q++) {
			if(premWP[q] != null) {
				if(premWP[q].AlreadyOwned() < 1) {
					premWeapons[r] = (Weapon)premWP[q];
					r++;
				}
			}
		}
		premWeapons = NeoShopController.SortWeapons(premWeapons);
		NeoShopData []contents = new NeoShopData[premWeapons.Length];
		InstantiateShopDataWeapon(contents, shop, premWeapons);
	}
	
	/// <summary>
	/// Same two-pass filter as the premium weapons, over store list 1, with entries cast to
	/// Equipment.
	/// </summary>
	public static void FillAsPremiumArmor(NeoShopBase shop) {
		Item[] premAP = NeoShopController.Wardrobe().mStoreList[1].mEquipments;
		int myAmount = 0;
		for(int q = 0; q < premAP.Length; q++) {
			if(premAP[q] != null) {
				if(premAP[q].AlreadyOwned() < 1) {
				myAmount++;
				}
			}
		}
		Equipment[] premArmors = new Equipment[myAmount];
		for(int q = 0, r = 0; q < premAP.Length && r < myAmount; q++) {
			if(premAP[q] != null) {
				if(premAP[q].AlreadyOwned() < 1) {
					premArmors[r] = (Equipment)premAP[q];
					r++;
				}
			}
		}
		premArmors = NeoShopController.SortArmors(premArmors);
		NeoShopData []contents = new NeoShopData[premArmors.Length];
		InstantiateShopDataEquipment(contents, shop, premArmors);
	}
	
	/// <summary>
	/// Store list 2 is treated as modules. AlreadyOwned is called on every entry here, so the list
	/// must contain no nulls. Modules are ordered with SortArmors.
	/// </summary>
	public static void FillAsPremiumModule(NeoShopBase shop) {
		Item[] premMP = NeoShopController.Wardrobe().mStoreList[2].mEquipments;
		int myAmount = 0;
		for(int q = 0; q < premMP.Length; q++) {
			if(premMP[q].AlreadyOwned() < 1) {
			myAmount++;
			}
		}
		Equipment[] premModules = new Equipment[myAmount];
		for(int q = 0, r = 0; q < premMP.Length && r < myAmount; q++) {
			if(premMP[q].AlreadyOwned() < 1) {
				premModules[r] = (Equipment)premMP[q];
				r++;
			}
		}
		premModules = NeoShopController.SortArmors(premModules);
		NeoShopData []contents = new NeoShopData[premModules.Length];
		InstantiateShopDataEquipment(contents, shop, premModules);
	}

	/// <summary>
	/// Four fixed booster rows: Credit, Exp, Game and Jetpack. Each passes false as the last init
	/// flag, while the inventory fill passes true.
	/// </summary>
	public static void FillAsPremiumBooster(NeoShopBase shop) {
		NeoShopData []contents = new NeoShopData[4];
		
		GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Credit Booster";
		ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[0] = ne_go.AddComponent<NeoShopData>();
		contents[0].NeoShopDataInit(
			BoostType.Credit,
			ne_go.transform,
			ne_item_template_help,
			shop, false);
		
		ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Exp Booster";
		ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[1] = ne_go.AddComponent<NeoShopData>();
		contents[1].NeoShopDataInit(
			BoostType.Exp,
			ne_go.transform,
			ne_item_template_help,
			shop, false);
		
		ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Game Booster";
		ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[2] = ne_go.AddComponent<NeoShopData>();
		contents[2].NeoShopDataInit(
			BoostType.Game,
			ne_go.transform,
			ne_item_template_help,
			shop, false);
		
		ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Jetpack Booster";
		ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[3] = ne_go.AddComponent<NeoShopData>();
		contents[3].NeoShopDataInit(
			BoostType.Jetpack,
			ne_go.transform,
			ne_item_template_help,
			shop, false);
		
		SoundManager.SetGS();
		shop.RefreshShop(contents);
		
		// A selection that already exists in the shop is kept, so refilling a tab does not move
		// the highlighted row.
		if(contents.Length > 0 && shop.mSelected == null) {
			contents[0].Select();
			contents[0].mRadio.Value = true;
		}
	}
	
	/// <summary>
	/// Offers the next step of each upgrade chain that is not finished. The first pass counts
	/// chains that are non-empty and whose last step is not owned, and that count sizes contents.
	/// </summary>
	public static void FillAsPremiumUpgrade(NeoShopBase shop) {
		int howManyDifferentTypes = Local.ListOfUpgradeLists.Length;
		
		bool[] whichGetShown = new bool[howManyDifferentTypes];
		int howManyShown = 0;
		
		for(int q = 0; q < howManyDifferentTypes; q++) {
			bool allowShow = false;
			if(Local.ListOfUpgradeLists[q].LinearUpgrades.Length > 0) {
				// The last step of the chain decides whether it is finished; completed chains get
				// no row here.
				if(PlayerPrefs.GetInt(Local.ListOfUpgradeLists[q].LinearUpgrades[Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1].UniqueIDforPlayerPrefs, 0) == 0) {
					allowShow = true;
					howManyShown++;
				}
			}
			whichGetShown[q] = allowShow;
		}
		
		NeoShopData []contents = new NeoShopData[howManyShown];
		int realq = 0;
		for(int q = 0; q < howManyDifferentTypes; q++) {
			if(whichGetShown[q]) {
				bool somethingShown = false;
				// Walks down from the second-to-last step to find the highest owned one, then
				// offers the step after it. For a chain [L1, L2, L3] with only L1 owned, w=1
				// fails, w=0 matches, and L2 (w+1) is offered.
				for(int w = Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1; w > -1; w--) {
					if(w != Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1) {
						// The realq < howManyShown check keeps every write inside contents, which
						// was sized by the first pass.
						if(PlayerPrefs.GetInt(Local.ListOfUpgradeLists[q].LinearUpgrades[w].UniqueIDforPlayerPrefs, 0) > 0 && realq < howManyShown) {
						somethingShown = true;
						GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
						ne_go.name = Local.ListOfUpgradeLists[q].LinearUpgrades[w + 1].Name;
						ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
							
						contents[realq] = ne_go.AddComponent<NeoShopData>();
						contents[realq].NeoShopDataInit(
							Local.ListOfUpgradeLists[q].LinearUpgrades[w + 1],
							ne_go.transform,
							ne_item_template_help,
							shop, false);
							realq++;
							
						break;
						}
					}
				}
				// No step below the last one is owned, so the chain's entry point is offered. A
				// chain whose first step is already owned instead gets its last step.
				if(!somethingShown) {
					if(PlayerPrefs.GetInt(Local.ListOfUpgradeLists[q].LinearUpgrades[0].UniqueIDforPlayerPrefs, 0) > 0) {
						if(realq < howManyShown) {
						GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
						ne_go.name = Local.ListOfUpgradeLists[q].LinearUpgrades[Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1].Name;
						ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
						
						contents[realq] = ne_go.AddComponent<NeoShopData>();
						contents[realq].NeoShopDataInit(
							Local.ListOfUpgradeLists[q].LinearUpgrades[Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1],
							ne_go.transform,
							ne_item_template_help,
							shop, false);
							realq++;
						}
					} else if(realq < howManyShown) {								
						GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
						ne_go.name = Local.ListOfUpgradeLists[q].LinearUpgrades[0].Name;
						ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
						
						contents[realq] = ne_go.AddComponent<NeoShopData>();
						contents[realq].NeoShopDataInit(
							Local.ListOfUpgradeLists[q].LinearUpgrades[0],
							ne_go.transform,
							ne_item_template_help,
							shop, false);
							realq++;
					}
				}
			}
		}
		SoundManager.SetGS();
		shop.RefreshShop(contents);
		
		if(contents.Length > 0 && shop.mSelected == null) {
			contents[0].Select();
			contents[0].mRadio.Value = true;
		}
	}

	/// <summary>
	/// mTimeDif is the last timestamp minus now, so it grows more negative as time passes, and Abs
	/// turns it into elapsed minutes. Saved stock is reused only inside the window and only if some
	/// exists. With a window of 30 and 10 minutes elapsed, the old weapons are shown; at 30 or
	/// more, new ones are generated.
	/// </summary>
	public static void FillAsRandomWeapon(NeoShopBase shop) {
		DateTime mCurrentTime = DateTime.Now;
		TimeSpan mTimeDif = Local.mLastTimeStamp.Subtract(mCurrentTime);
		
		Weapon[] randomWeapons 	= GUIAccess.GetCurrentRandomWeapons();
		bool getSavedWeapons 	= randomWeapons.Length > 0 ? true : false;
		
		if(Mathf.Abs((float)mTimeDif.TotalMinutes) < Local.mMinutesForRefresh && getSavedWeapons) {
			MakeOldWeaponsAppear(randomWeapons, shop);
		} else {
			MakeNewWeaponsAppear(shop);
		}
	}
	
	/// <summary>
	/// The branch order differs from the weapon fill. Exceeding the window always regenerates,
	/// while exactly reaching it still reuses saved armors if there are any. Empty saved stock also
	/// regenerates.
	/// </summary>
	public static void FillAsRandomArmor(NeoShopBase shop) {
		DateTime mCurrentTime = DateTime.Now;
		TimeSpan mTimeDif = Local.mLastTimeStamp.Subtract(mCurrentTime);
		Equipment[] randomArmors = GUIAccess.GetCurrentRandomArmors();
		bool getSavedArmors = randomArmors.Length > 0 ? true : false;
		
		if(Mathf.Abs((float)mTimeDif.TotalMinutes) > Local.mMinutesForRefresh) {
			MakeNewArmorsAppear(shop);
		} else if (getSavedArmors) {
			MakeOldArmorsAppear(randomArmors, shop);
		} else {
			MakeNewArmorsAppear(shop);
		}
	}

	/// <summary>
	/// Saved stock minus anything already bought, so items drop out of the random shop once
	/// purchased. The timestamp is left alone, so the window keeps running.
	/// </summary>
	private static void MakeOldWeaponsAppear(Weapon[] savedWeapons, NeoShopBase shop) {	
		//Sort out already bought ones
		
		Weapon[] allWeapons = savedWeapons;
		int myAmount = 0;
		for(int q = 0; q < allWeapons.Length; q++) {
			if(allWeapons[q].AlreadyOwned() < 1) {
			myAmount++;
			}
		}
		Weapon[] thinWeapons = new Weapon[myAmount];
		for(int q = 0, r = 0; q < allWeapons.Length && r < myAmount; q++) {
			if(allWeapons[q].AlreadyOwned() < 1) {
				thinWeapons[r] = allWeapons[q];
				r++;
			}
		}
		
		thinWeapons = NeoShopController.SortWeapons(thinWeapons);
		NeoShopData []contents = new NeoShopData[thinWeapons.Length];
		InstantiateShopDataWeapon(contents, shop, thinWeapons);
	}
	
	/// <summary>
	/// Asks GUIAccess for fresh stock, then reads it back, sorts it without any ownership filter,
	/// and restarts the window by resetting the timestamp.
	/// </summary>
	private static void MakeNewWeaponsAppear(NeoShopBase shop) {
		GUIAccess.CreateNewRandomWeapons(Local.mNumberOfWeapons);
		Weapon[] thinWeapons 	= GUIAccess.GetCurrentRandomWeapons();
		
		thinWeapons = NeoShopController.SortWeapons(thinWeapons);
		
		NeoShopData []contents = new NeoShopData[thinWeapons.Length];
		InstantiateShopDataWeapon(contents, shop, thinWeapons);
		
		Local.mLastTimeStamp = DateTime.Now;
	}
	
	/// <summary>
	/// Armor counterpart of MakeOldWeaponsAppear, with the same two-pass unowned filter and no
	/// timestamp change.
	/// </summary>
	private static void MakeOldArmorsAppear(Equipment[] savedArmors, NeoShopBase shop) {	
		//Sort out already bought ones
		
		Equipment[] allArmors = savedArmors;
		int myAmount = 0;
		for(int q = 0; q < allArmors.Length; q++) {
			if(allArmors[q].AlreadyOwned() < 1) {
			myAmount++;
			}
		}
		Equipment[] thinArmors = new Equipment[myAmount];
		for(int q = 0, r = 0; q < allArmors.Length && r < myAmount; q++) {
			if(allArmors[q].AlreadyOwned() < 1) {
				thinArmors[r] = allArmors[q];
				r++;
			}
		}
		
		thinArmors = NeoShopController.SortArmors(thinArmors);
		NeoShopData []contents = new NeoShopData[thinArmors.Length];
		InstantiateShopDataEquipment(contents, shop, thinArmors);
	}
	
	/// <summary>
	/// Armor counterpart of MakeNewWeaponsAppear; it also resets the shared timestamp, so one
	/// window covers both lists.
	/// </summary>
	private static void MakeNewArmorsAppear(NeoShopBase shop) {
		GUIAccess.CreateNewRandomArmors(Local.mNumberOfArmors);
		Equipment[] thinArmors 	= GUIAccess.GetCurrentRandomArmors();
		
		thinArmors = NeoShopController.SortArmors(thinArmors);
		
		NeoShopData []contents = new NeoShopData[thinArmors.Length];
		InstantiateShopDataEquipment(contents, shop, thinArmors);
		
		Local.mLastTimeStamp = DateTime.Now;
	}
	
	/// <summary>
	/// Chooses the popup from affordability. Confirming leads to rerollpay, while Cancel and OK
	/// route to the empty handler nah.
	/// </summary>
	public void RerollButtonPress() {
		if(GUIAccess.AffordsReroll()) {
			EZGUIPopups.DisplayYesNoPopupST("Refresh Black Market", 
			"Refreshing the black market is going to cost you " + GUIAccess.RerollCost.ToString() + " credits.",
			"Refresh", "Cancel",
			rerollpay,
			nah);
		} else {
			EZGUIPopups.DisplayOKPopupST("Refresh Black Market", 
			"You can't afford this right now. Refresh cost: " + GUIAccess.RerollCost.ToString() + " credits.",
			"OK", nah);
		}
	}
	
	public void rerollpay(){
		// Shows a processing popup for 1.0, then continues in rerollpayend.
		ProcessingPopup.Process("Refreshing Black Market", 1.0f, rerollpayend);
	}
	
	public void rerollpayend(){
		// Both random shops are regenerated, and the note, analytics and achievement are reported,
		// only when BuyReroll succeeds. On failure the stock and timestamp stay unchanged.
		if(GUIAccess.BuyReroll(mNumberOfWeapons, 0)) {
			MakeNewWeaponsAppear(RandWep);
			MakeNewArmorsAppear(RandArm);
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Black Market refreshed!");
			FunnelFlagAnalytics.BlackMarketRefresh();
			
			AchievementSystem.ReportTrigger(Achievements.Reroll);
		} else {
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Black Market NOT refreshed. Try again.");
		}
	}
	
	/// <summary>
	/// Regenerates both random shops with no cost check and no popups.
	/// </summary>
	private void reroll(){
		MakeNewWeaponsAppear(RandWep);
		MakeNewArmorsAppear(RandArm);
	}
	
	/// <summary>
	/// No-op callback for popup buttons that must have a handler but should change nothing.
	/// </summary>
	public void nah(){
	}

	/// <summary>
	/// Lists owned weapons: owned entries of store list 0, then the owned random weapons, then
	/// FirstWeapon in the extra slot reserved by the +1. For example, 3 owned store weapons and 2
	/// owned random ones give 6 rows, with FirstWeapon at index 5 before sorting.
	/// </summary>
	public static void FillAsInventoryWeapon(NeoShopBase shop) {
		
		Item[] 		invenWP 	= NeoShopController.Wardrobe().mStoreList[0].mEquipments;
		Weapon[]	recentWP	= GUIAccess.GetOwnedRandomWeapons();
		
		int myAmount = 0;
		
		for(int q = 0; q < invenWP.Length; q++) {
				if(invenWP[q] != null) {
				if(invenWP[q].AlreadyOwned() > 0) {
				myAmount++;
				}
			}
		}
		Weapon[] thinInvenWeps = new Weapon[myAmount];
		for(int q = 0, r = 0; q < invenWP.Length && r < myAmount; q++) {
			if(invenWP[q] != null) {
				if(invenWP[q].AlreadyOwned() > 0) {
					thinInvenWeps[r] = (Weapon)invenWP[q];
					r++;
				}
			}
		}

		Weapon[] drawWeapons = new Weapon[thinInvenWeps.Length + recentWP.Length + 1];
		
		int static_counter = 0;
		
		for(; static_counter < thinInvenWeps.Length; static_counter++) {
			drawWeapons[static_counter] = thinInvenWeps[static_counter];
		}
		for(; static_counter < thinInvenWeps.Length + recentWP.Length; static_counter++) {
			drawWeapons[static_counter] = recentWP[static_counter - thinInvenWeps.Length];
		}
		
		// The starter is bought before it is listed, so it is owned whenever this inventory is
		// shown.
		if(Local.FirstWeapon.AlreadyOwned() < 1) {
			Local.FirstWeapon.Buy();
		}
		
		drawWeapons[drawWeapons.Length - 1] = Local.FirstWeapon;
		
		drawWeapons = NeoShopController.SortWeapons(drawWeapons);
		
		// The count includes the starter row, so 9 owned weapons plus FirstWeapon reach the
		// Collector threshold of 10.
		if(drawWeapons.Length >= 10) {
			AchievementSystem.ReportTrigger(Achievements.Collector);
		}
		
		NeoShopData []contents = new NeoShopData[drawWeapons.Length];
		InstantiateShopDataWeapon(contents, shop, drawWeapons);
	}
	
	/// <summary>
	/// Armor version of the inventory fill, with FirstArmor in the extra slot. Entries of store
	/// list 1 are used without a null check, so none may be null.
	/// </summary>
	public static void FillAsInventoryArmor(NeoShopBase shop) {
		Item[] 		invenAP 	= NeoShopController.Wardrobe().mStoreList[1].mEquipments;
		Equipment[]	recentAP	= GUIAccess.GetOwnedRandomArmors();
		
		int myAmount = 0;
		for(int q = 0; q < invenAP.Length; q++) {
				if(invenAP[q].AlreadyOwned() > 0) {
				myAmount++;
				}
		}
		Equipment[] thinInvenArmors = new Equipment[myAmount];
		for(int q = 0, r = 0; q < invenAP.Length && r < myAmount; q++) {
			if(invenAP[q].AlreadyOwned() > 0) {
				thinInvenArmors[r] = (Equipment)invenAP[q];
				r++;
			}
		}
		
		Equipment[] drawArmors = new Equipment[thinInvenArmors.Length + recentAP.Length + 1];
		
		int static_counter = 0;
		
		for(; static_counter < thinInvenArmors.Length; static_counter++) {
			drawArmors[static_counter] = thinInvenArmors[static_counter];
		}
		for(; static_counter < thinInvenArmors.Length + recentAP.Length; static_counter++) {
			drawArmors[static_counter] = recentAP[static_counter - thinInvenArmors.Length];
		}
		
		if(Local.FirstArmor.AlreadyOwned() < 1) {
			Local.FirstArmor.Buy();
		}
		
		drawArmors[drawArmors.Length - 1] = Local.FirstArmor;
		
		drawArmors = NeoShopController.SortArmors(drawArmors);
		
		// Five rows, starter included, report the WalkInCloset trigger.
		if(drawArmors.Length >= 5) {
			AchievementSystem.ReportTrigger(Achievements.WalkInCloset);
		}
		
		NeoShopData []contents = new NeoShopData[drawArmors.Length];
		InstantiateShopDataEquipment(contents, shop, drawArmors);
	}
	
	/// <summary>
	/// Owned entries of store list 2 that also have mModule set. Unlike weapons and armors, no
	/// starter row is appended.
	/// </summary>
	public static void FillAsInventoryModule(NeoShopBase shop) {
		Item[] 		invenMP 	= NeoShopController.Wardrobe().mStoreList[2].mEquipments;
		int myAmount = 0;
		for(int q = 0; q < invenMP.Length; q++) {
			if(invenMP[q].AlreadyOwned() > 0 && invenMP[q].mModule) {
			myAmount++;
			}
		}
		Equipment[] thinInvenModules = new Equipment[myAmount];
		for(int q = 0, r = 0; q < invenMP.Length && r < myAmount; q++) {
			if(invenMP[q].AlreadyOwned() > 0 && invenMP[q].mModule) {
				thinInvenModules[r] = (Equipment)invenMP[q];
				r++;
			}
		}
				
		thinInvenModules = NeoShopController.SortArmors(thinInvenModules);
		NeoShopData []contents = new NeoShopData[thinInvenModules.Length];
		InstantiateShopDataEquipment(contents, shop, thinInvenModules);
	}
	
	/// <summary>
	/// Shows one row per chain whose first step is owned. Each row is the highest owned step,
	/// labelled with its OwnedName and initialised with the true flag.
	/// </summary>
	public static void FillAsInventoryUpgrade(NeoShopBase shop) {
		int howManyDifferentTypes = Local.ListOfUpgradeLists.Length;
		
		bool[] whichGetShown = new bool[howManyDifferentTypes];
		int howManyShown = 0;
		
		for(int q = 0; q < howManyDifferentTypes; q++) {
			bool allowShow = false;
			if(Local.ListOfUpgradeLists[q].LinearUpgrades.Length > 0) {
				if(PlayerPrefs.GetInt(Local.ListOfUpgradeLists[q].LinearUpgrades[0].UniqueIDforPlayerPrefs, 0) > 0) {
					allowShow = true;
					howManyShown++;
				}
			}
			whichGetShown[q] = allowShow;
		}
		
		NeoShopData []contents = new NeoShopData[howManyShown];
		int realq = 0;
		for(int q = 0; q < howManyDifferentTypes; q++) {
			if(whichGetShown[q]) {
				// The search starts from the last step and stops at the first owned one. With L1
				// and L2 of [L1, L2, L3] owned, L2 is shown. Step 0 is owned by the first pass's
				// condition, so every counted chain yields a row.
				for(int w = Local.ListOfUpgradeLists[q].LinearUpgrades.Length - 1; w > -1; w--) {
					if(PlayerPrefs.GetInt(Local.ListOfUpgradeLists[q].LinearUpgrades[w].UniqueIDforPlayerPrefs, 0) > 0 && realq < howManyShown) {
					GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
					ne_go.name = Local.ListOfUpgradeLists[q].LinearUpgrades[w].OwnedName;
					ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
						
					contents[realq] = ne_go.AddComponent<NeoShopData>();
					contents[realq].NeoShopDataInit(
						Local.ListOfUpgradeLists[q].LinearUpgrades[w],
						ne_go.transform,
						ne_item_template_help,
						shop,
						true);
						realq++;
						
						break;
					}
				}
			}
		}
		SoundManager.SetGS();
		shop.RefreshShop(contents);
		
		if(contents.Length > 0 && shop.mSelected == null) {
			contents[0].Select();
			contents[0].mRadio.Value = true;
		}
	}

	/// <summary>
	/// Three inventory booster rows; there is no Game row here, unlike the premium fill. Each name
	/// carries the held count from BoostManager, as in "Credit Booster (x3)".
	/// </summary>
	public static void FillAsInventoryBooster(NeoShopBase shop) {
		NeoShopData []contents = new NeoShopData[3];
		
		GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Credit Booster (x" + BoostManager.GetAmount(BoostType.Credit).ToString() + ")";
		ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[0] = ne_go.AddComponent<NeoShopData>();
		contents[0].NeoShopDataInit(
			BoostType.Credit,
			ne_go.transform,
			ne_item_template_help,
			shop,
			true);
		
		ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Exp Booster (x" + BoostManager.GetAmount(BoostType.Exp).ToString() + ")";
		ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[1] = ne_go.AddComponent<NeoShopData>();
		contents[1].NeoShopDataInit(
			BoostType.Exp,
			ne_go.transform,
			ne_item_template_help,
			shop,
			true);
		
		ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		ne_go.name = "Jetpack Booster (x" + BoostManager.GetAmount(BoostType.Jetpack).ToString() + ")";
		ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
		
		contents[2] = ne_go.AddComponent<NeoShopData>();
		contents[2].NeoShopDataInit(
			BoostType.Jetpack,
			ne_go.transform,
			ne_item_template_help,
			shop,
			true);
		
		SoundManager.SetGS();
		shop.RefreshShop(contents);
		
		if(contents.Length > 0 && shop.mSelected == null) {
			contents[0].Select();
			contents[0].mRadio.Value = true;
		}
	}
	
	/// <summary>
	/// One row per MoneyIAP configured on the bank, in array order.
	/// </summary>
	public static void FillThisBank(NeoShopBank bank) {
		MoneyIAP[] allMoneys 	= bank.MoneyIAPs;
		
		NeoShopData []contents = new NeoShopData[allMoneys.Length];
		InstantiateShopDataMoney(contents, bank, allMoneys);
	}

	/// <summary>
	/// Row count comes from mShopData.Length, so thinWp must have at least as many entries; every
	/// caller allocates them with equal length. Each row is a new clone of the template, named
	/// after its item. SoundManager.SetGS runs before the shop is refreshed.
	/// </summary>
	private static void InstantiateShopDataWeapon(NeoShopData[] mShopData, NeoShopBase shop, Weapon[] thinWp) {
		for(int q = 0; q < mShopData.Length; q++) {
			GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			ne_go.name = thinWp[q].name;
			ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
			
			mShopData[q] = ne_go.AddComponent<NeoShopData>();
			mShopData[q].NeoShopDataInit(
				thinWp[q],
				ne_go.transform,
				ne_item_template_help,
				shop);
		}
		SoundManager.SetGS();
		shop.RefreshShop(mShopData);
		
		if(mShopData.Length > 0 && shop.mSelected == null) {
			mShopData[0].Select();
			mShopData[0].mRadio.Value = true;
		}
	}

	/// <summary>
	/// Equipment twin of InstantiateShopDataWeapon with the same sizing and selection rules.
	/// </summary>
	private static void InstantiateShopDataEquipment(NeoShopData[] mShopData, NeoShopBase shop, Equipment[] thinEq) {
		for(int q = 0; q < mShopData.Length; q++) {
			GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			ne_go.name = thinEq[q].name;
			ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
			
			mShopData[q] = ne_go.AddComponent<NeoShopData>();
			mShopData[q].NeoShopDataInit(
				thinEq[q],
				ne_go.transform,
				ne_item_template_help,
				shop);
		}
		SoundManager.SetGS();
		shop.RefreshShop(mShopData);
		
		if(mShopData.Length > 0 && shop.mSelected == null) {
			mShopData[0].Select();
			mShopData[0].mRadio.Value = true;
		}
	}
	
	/// <summary>
	/// Money twin that takes a NeoShopBank as the shop; rows are named from MoneyIAP.Name.
	/// </summary>
	private static void InstantiateShopDataMoney(NeoShopData[] mShopData, NeoShopBank shop, MoneyIAP[] thinMoney) {
		for(int q = 0; q < mShopData.Length; q++) {
			GameObject ne_go = Instantiate(Local.mListItemTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			ne_go.name = thinMoney[q].Name;
			ListItemTemplateHelp ne_item_template_help = ne_go.GetComponent<ListItemTemplateHelp>();
			
			mShopData[q] = ne_go.AddComponent<NeoShopData>();
			mShopData[q].NeoShopDataInit(
				thinMoney[q],
				ne_go.transform,
				ne_item_template_help,
				shop);
		}
		SoundManager.SetGS();
		shop.RefreshShop(mShopData);
		
		if(mShopData.Length > 0 && shop.mSelected == null) {
			mShopData[0].Select();
			mShopData[0].mRadio.Value = true;
		}
	}
	
	void Update(){
		DateTime mCurrentTime = DateTime.Now;
		// Negative once the timestamp is in the past; adding it to mRefreshSpan gives the time
		// remaining. With a 30 minute span and 10:15 elapsed, displaySpan is 19:45 and the label
		// reads "19 : 45".
		TimeSpan mTimeDif = mLastTimeStamp.Subtract(mCurrentTime);
		
		TimeSpan displaySpan = this.mRefreshSpan + mTimeDif;
		
		// Negative seconds show "0 : 00". Otherwise seconds below 10 get a leading zero, so 5
		// minutes 7 seconds shows "5 : 07".
		if(displaySpan.Seconds < 0) {
			mRefreshTimer.Text = "0 : 00";
		} else if(displaySpan.Seconds < 10) {
			mRefreshTimer.Text = Mathf.Abs(displaySpan.Minutes).ToString() + " : 0" + Mathf.Abs(displaySpan.Seconds).ToString();
		} else {
			mRefreshTimer.Text = Mathf.Abs(displaySpan.Minutes).ToString() + " : " + Mathf.Abs(displaySpan.Seconds).ToString();
		}
		
		// Regeneration waits while a buy popup is open. Any pending buy is cancelled first so it
		// cannot act on stock that is about to be replaced.
		if(Mathf.Abs((float)mTimeDif.TotalMinutes) > this.mMinutesForRefresh && !NeoShopController.BuyPopupIsUp) {
			NeoShopController.CancelBuy();
			MakeNewWeaponsAppear(RandWep);
			MakeNewArmorsAppear(RandArm);
			this.mLastTimeStamp = DateTime.Now;
		}
	}
	
	void OnApplicationQuit() {
		// Round-trip "o" format keeps the date and full precision, so Awake can restore the window
		// across sessions.
		PlayerPrefs.SetString("lastTimeStamp", mLastTimeStamp.ToString("o"));
	}
}
