/*
 * Opens the shop through its EZGUI controls and checks buying, equipping, stock, prices and
 * currencies, stat arrows, rerolls, boosters, upgrades and in-app purchases. The checks read
 * GUIAccess money and PlayerPrefs, and Restart shows which of these persist. Touch finds a control
 * by name and sends it a press and then a tap. Pick selects an item's radio button inside a tab,
 * and Tab returns a tab's NeoShopBase. OpenShop, and OpenShopWith, which first boots and sets the
 * money, close the welcome note and wait for the shop to open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
	// A touch on a control: EZGUI delivers PRESS when it goes down and TAP when it comes up.
	static void Touch(string name)
	{
		// Takes the first control with that name and throws if there is none.
		AutoSpriteControlBase c = ((AutoSpriteControlBase[])Object.FindObjectsOfType(typeof(AutoSpriteControlBase))).First(x => x.name == name);
		foreach (POINTER_INFO.INPUT_EVENT e in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP })
		{
			POINTER_INFO ptr = new POINTER_INFO { evt = e, targetObj = c };
			c.OnInput(ref ptr);
		}
		// Gives the shop five frames to react before the next check.
		Engine.Run(5);
	}

	static void Pick(NeoShopBase shop, string item)
	{
		NeoShopData data = shop.GetComponentsInChildren<NeoShopData>().First(d => d.Name == item);
		// Taps the item's radio directly, since the item has no control name of its own.
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP, targetObj = data.mRadio };
		data.mRadio.OnInput(ref ptr);
		Engine.Run(5);
	}

	static NeoShopBase Tab(string name) { return GameObject.Find(name).GetComponent<NeoShopBase>(); }

	static void OpenShop()
	{
		MainScene.Tap("OKButton");
		MainScene.Controller.GoToShop();
		// Waits for the shop's transition to finish.
		Engine.Run(60);
	}

	[Fact]
	public void BuysEquipsAndKeepsAWeaponAndArmor()
	{
		Boot();
		GUIAccess.SpaceDollars = 1000000;
		OpenShop();
		Assert.True(GameObject.Find("StoreFront").active);
		// Tap returns false when no such control is on screen.
		Assert.False(MainScene.Tap("BuyConfirm")); // no buy popup until an item's Buy

		Touch("BlackMarketTab");
		NeoShopBase weapons = Tab("RandWeapon");
		Weapon weapon = (Weapon)weapons.mSelected.MyItem;
		// The selected random weapon is shown in the display port.
		Assert.Equal(weapon.mShopName, DisplayPortController.WeaponRoot.GetComponent<Weapon>().mShopName);
		Touch("RandWeapon Buy");
		Touch("BuyConfirm");
		Assert.Equal(1000000 - weapon.mCost, GUIAccess.SpaceDollars);
		Assert.Equal(weapon.name, EquipPlayer.GetWeapon().name);

		Touch("RandArmorTab");
		Equipment armor = (Equipment)Tab("RandArmor").mSelected.MyItem;
		// The previewed armor's first piece is placed on the Spine.
		Assert.Equal(armor.mBoes[0].name + "(Clone)", GameObject.Find("Spine").transform.GetChild(0).name);
		Touch("RandArmor Buy");
		Touch("BuyConfirm");
		Assert.Equal(1000000 - weapon.mCost - armor.mCost, GUIAccess.SpaceDollars);
		Assert.Equal(armor.name, EquipPlayer.GetArmor().name);

		Touch("PremiumTab");
		Assert.Equal("Orbus Railgun", Tab("PremWeapon").mSelected.MyItem.name);
		// With no spacebucks, the premium weapon has no Buy button, only Unavailable, which
		// explains why.
		Assert.Null(GameObject.Find("PremWeapon Buy"));
		Touch("PremWeapon Unavailable");
		Assert.True(GameObject.Find("OKPanel").active);
		Assert.Equal("Insufficient funds", GameObject.Find("OKTitle").GetComponent<SpriteText>().Text);
		MainScene.Tap("OKButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Has_Orbus Railgun"));

		GUIAccess.PremiumCash = 30;
		Touch("PremBoosterTab");
		Touch("PremBooster Buy");
		Touch("BuyConfirm");
		// The booster costs 10: 30 - 10 = 20.
		Assert.Equal(20, GUIAccess.PremiumCash);
		Assert.Equal(10, BoostManager.GetAmount(BoostType.Credit));
		// Ten credit boosts give a multiplier of 0.5, so a loot of 100 pays 150.
		Assert.Equal(150, new LootResult(100, 0, BoostManager.CreditMultiplier()).Total);

		Prime31.IABAndroidManager.billingSupportedEvent(true);
		Touch("BankTab");
		Touch("BankHard Buy");
		Touch("BuyConfirm");
		// Only the store call is made; spacebucks stay at 20 until the store answers.
		Assert.Contains("IABAndroid.purchaseProduct megatroid.spacebucks.50", PluginCalls.Calls);
		Engine.Run(30);
		Assert.Equal(20, GUIAccess.PremiumCash);

		Restart();
		Assert.Equal(weapon.mShopName, EquipPlayer.GetWeapon().mShopName);
		Assert.Equal(armor.mShopName, EquipPlayer.GetArmor().mShopName);
		Assert.Equal(1000000 - weapon.mCost - armor.mCost, GUIAccess.SpaceDollars);
		LevelTest.Play("Zeta");
		// After the restart, the bought armor's pieces are also on the player in a level.
		Assert.Equal(armor.mBoes[0].name + "(Clone)", Player.Local.mGFX.Find("Spine").GetChild(0).name); // the suit's parts on the level's player
	}

	static void OpenShopWith(int credits, int spacebucks)
	{
		Boot();
		GUIAccess.SpaceDollars = credits;
		GUIAccess.PremiumCash = spacebucks;
		OpenShop();
	}

	static bool Shows(StatArrowSwitch a, StatArrowType t)
	{
		// True only when the renderer for t is the one enabled; for DISABLED, all three are off.
		return a.mUpArrowRend.enabled == (t == StatArrowType.UP) && a.mDownArrowRend.enabled == (t == StatArrowType.DOWN) && a.mSameArrowRend.enabled == (t == StatArrowType.SAME);
	}

	[Fact]
	public void PricesAreInTheirCurrencyAndOnlyWhatIsAffordableSells()
	{
		OpenShopWith(1000, 39);
		NeoShopController s = MainScene.Controller.ShopController;
		Touch("PremiumTab");
		Item railgun = Tab("PremWeapon").mSelected.MyItem;
		// 40 spacebucks, shown with the hard-currency icon; with 39 the railgun cannot be bought.
		Assert.Equal("40", s.mDefaultItemPrice.Text);
		Assert.True(s.mCT.mHardCurrencyRends[0].enabled);
		Assert.False(s.mCT.mSoftCurrencyRends[0].enabled);
		Assert.False(railgun.IsAvailble());
		// Buying directly with too little money spends nothing and grants nothing.
		Tab("PremWeapon").BuySelected(true);
		Assert.Equal(39, GUIAccess.PremiumCash);
		Assert.Equal(0, railgun.AlreadyOwned());

		Touch("PremModuleTab");
		Item module = Tab("PremModule").mSelected.MyItem;
		Assert.Equal("400", s.mDefaultItemPrice.Text);
		Assert.True(s.mCT.mSoftCurrencyRends[0].enabled);
		Touch("PremModule Buy");
		Touch("BuyConfirm");
		// 1000 - 400 = 600 credits.
		Assert.Equal(600, GUIAccess.SpaceDollars);
		Assert.Equal(1, module.AlreadyOwned());
		// Owned once, the module is no longer offered for sale.
		Assert.False(module.IsAvailble());

		GUIAccess.PremiumCash = 40;
		Assert.True(railgun.IsAvailble());
		Touch("PremWeaponTab");
		Touch("PremWeapon Buy");
		Touch("BuyConfirm");
		// Exactly 40 is enough, leaving 0 spacebucks and the credits untouched.
		Assert.Equal(0, GUIAccess.PremiumCash);
		Assert.Equal(600, GUIAccess.SpaceDollars);
		Assert.Equal("Orbus Railgun", PlayerPrefs.GetString("PWeaponName"));
		Assert.Contains("purchase Orbus Railgun Spacebucks 40 x1", SwrveComponent.EventsForHost);
		Restart();
		Assert.Equal("Orbus Railgun", EquipPlayer.GetWeapon().name);
		// The premium weapon comes back equipped, but is not listed among the generated weapons.
		Assert.Equal(0, GeneratedWeaponManager.GetOwnedWeapons().Length);
	}

	[Fact]
	public void ASavedSuitWithAPieceNoLongerInTheGameStillLoadsAndSells()
	{
		OpenShopWith(1000000, 0);
		Equipment a = GUIAccess.GetCurrentRandomArmors()[0];
		// Pieces are stored between '|' marks; this swaps one piece for a name the game does not
		// have.
		PlayerPrefs.SetString("RCArm0", PlayerPrefs.GetString("RCArm0").Replace("|" + a.mBoes[0].name + "|", "|Old Pad|"));
		Restart();
		OpenShop();
		Touch("BlackMarketTab");
		Touch("RandArmorTab");
		Pick(Tab("RandArmor"), a.name);
		Touch("RandArmor Buy");
		Touch("BuyConfirm");
		Equipment b = EquipPlayer.GetArmor();
		// The item's own fields load unchanged, and the unknown piece loads as null.
		Assert.Equal((a.name, a.mShopName, a.mCost, a.mShopHealth), (b.name, b.mShopName, b.mCost, b.mShopHealth));
		Assert.Null(b.mBoes[0]);
	}

	[Fact]
	public void AModuleOfAFewPercentShowsItsStats()
	{
		Boot();
		((Equipment)NeoShopController.Wardrobe().mStoreList[2].mEquipments[0]).mHP = 0.05f;
		OpenShop();
		Touch("PremiumTab");
		Touch("PremModuleTab");
		Assert.Equal("5", MainScene.Controller.ShopController.mDefaultItemStatsHealth.Text);
	}

	[Fact]
	public void ManufacturersLeftAtTheSameMaxValueStillNameAWeapon()
	{
		Boot();
		AdjectiveLists lists = GameObject.Find("AdjectiveList").GetComponent<AdjectiveLists>();
		lists.mManufacturers = new Manufacturer[] { new Manufacturer("Orbus", Color.white), new Manufacturer("Galagic", Color.white) }; // both at the default, 1
		// The copy wakes with the edited list.
		Object.Instantiate(lists.gameObject); // such a list awakes
		Engine.Run(1);
		// A weapon still gets a manufacturer's name although neither one stands above the other.
		Assert.Matches("^(Orbus|Galagic) ", WeaponFactory.CreateRandom().mShopName);
	}

	[Fact]
	public void StatArrowsCompareWithWhatIsEquipped()
	{
		OpenShopWith(0, 0);
		NeoShopController s = MainScene.Controller.ShopController;
		Touch("PremiumTab");
		Touch("PremArmorTab");
		// Every stat of the premium armor is above the starting armor's.
		Assert.True(Shows(s.mDefaultStatArrowPower, StatArrowType.UP));
		Assert.True(Shows(s.mDefaultStatArrowHealth, StatArrowType.UP));
		Assert.True(Shows(s.mDefaultStatArrowSpeed, StatArrowType.UP));

		Touch("InventoryTab");
		Touch("InvArmorTab");
		Assert.Equal("OWNED", s.mDefaultItemPrice.Text);
		// The equipped armor compared with itself shows SAME.
		Assert.True(Shows(s.mDefaultStatArrowHealth, StatArrowType.SAME));

		Touch("PremiumTab");
		Touch("PremWeaponTab");
		Assert.True(Shows(s.mDefaultStatArrowPower, StatArrowType.UP));
		// A weapon has no health stat, so that arrow is hidden.
		Assert.True(Shows(s.mDefaultStatArrowHealth, StatArrowType.DISABLED));
		EquipPlayer.SetWeapon((Weapon)Tab("PremWeapon").mSelected.MyItem);
		Touch("InventoryTab");
		Touch("InvWeaponTab");
		// With the premium weapon equipped, the inventory's selected weapon is weaker.
		Assert.True(Shows(s.mDefaultStatArrowPower, StatArrowType.DOWN));
	}

	[Fact]
	public void ARerollCostsAFifthOfAStagesLootAndRenewsTheStock()
	{
		OpenShopWith(19, 0);
		// The reroll costs 20, so 19 credits is 1 short: the OK panel refuses it and nothing is
		// spent.
		Assert.Equal(20, GUIAccess.RerollCost);
		Touch("BlackMarketTab");
		string[] before = GUIAccess.GetCurrentRandomWeapons().Select(w => w.name).ToArray();
		Touch("RefreshBlackMarket");
		Assert.True(GameObject.Find("OKPanel").active);
		MainScene.Tap("OKButton");
		Assert.Equal(19, GUIAccess.SpaceDollars);

		GUIAccess.SpaceDollars = 25;
		Touch("RefreshBlackMarket");
		MainScene.Tap("YesButton");
		Engine.Run(40);
		// 25 - 20 = 5.
		Assert.Equal(5, GUIAccess.SpaceDollars);
		string[] after = GUIAccess.GetCurrentRandomWeapons().Select(w => w.name).ToArray();
		Assert.Equal(4, after.Length);
		// The renewed stock shares no weapon with the old one.
		Assert.Empty(after.Intersect(before));
		Assert.Equal(4, GUIAccess.GetCurrentRandomArmors().Length);

		Engine.Quit();
		ResetGame();
		OpenShopWith(0, 0);
		Touch("BlackMarketTab");
		// The renewed stock is saved and survives a reset.
		Assert.Equal(after, GUIAccess.GetCurrentRandomWeapons().Select(w => w.name).ToArray());
	}

	[Fact]
	public void BoostersAreCountedUsedUpAndKept()
	{
		OpenShopWith(0, 24);
		Touch("PremiumTab");
		Touch("PremBoosterTab");
		NeoShopBase boosters = Tab("PremBooster");
		boosters.SetSelected(GameObject.Find("Game Booster").GetComponent<NeoShopData>());
		// 24 spacebucks are 1 short of the 25 it costs, so no Buy button is shown.
		Assert.Null(GameObject.Find("PremBooster Buy"));
		GUIAccess.PremiumCash = 25;
		// Selecting it again after the money changes brings the Buy button back.
		boosters.SetSelected(GameObject.Find("Game Booster").GetComponent<NeoShopData>());
		Touch("PremBooster Buy");
		Touch("BuyConfirm");
		Assert.Equal(0, GUIAccess.PremiumCash);
		Assert.Equal(15, BoostManager.GetAmount(BoostType.Credit));
		Assert.Equal(15, BoostManager.GetAmount(BoostType.Exp));
		Assert.Equal(0, BoostManager.GetAmount(BoostType.Jetpack));
		// The game booster grants 15 credit and 15 experience boosts and no jetpack, and its own
		// count reads -1.
		Assert.Equal(-1, BoostManager.GetAmount(BoostType.Game));
		// Each reduce uses one boost of each kind held.
		BoostManager.Reduce();
		Assert.Equal(14, BoostManager.GetAmount(BoostType.Credit));

		Restart();
		Assert.Equal(14, BoostManager.GetAmount(BoostType.Credit));
		// 14 credit boosts left still give a 0.5 multiplier.
		Assert.Equal(0.5f, BoostManager.CreditMultiplier());
	}

	[Fact]
	public void BoughtWeaponsAndArmorsReadBackWhole()
	{
		Boot();
		Weapon w = GeneratedWeaponManager.AddOwned(WeaponFactory.CreateRandom());
		Equipment a = GeneratedArmorManager.AddOwned(ArmorFactory.CreateRandom());
		Restart();
		Weapon w2 = GeneratedWeaponManager.GetOwnedWeapons().Single();
		Equipment a2 = GeneratedArmorManager.GetOwnedArmors().Single();
		// Every stat and every piece of a generated item survives a restart.
		Assert.Equal((w.name, w.mShopName, w.mDescription, w.mCost, w.mDamage, w.mCooldown, w.mDispersal, w.mManufacturer, w.mPowerLevel, w.mColor),
			(w2.name, w2.mShopName, w2.mDescription, w2.mCost, w2.mDamage, w2.mCooldown, w2.mDispersal, w2.mManufacturer, w2.mPowerLevel, w2.mColor));
		Assert.Equal((w.mFesk.name, w.mShootEffect.name, w.mHitGFXs[0].name, w.mWeaponGFX.name), (w2.mFesk.name, w2.mShootEffect.name, w2.mHitGFXs[0].name, w2.mWeaponGFX.name));
		Assert.Equal((a.name, a.mShopName, a.mDescription, a.mCost, a.mHP, a.mSpeed, a.mIncreaseJumpStrength, a.mBalance, a.mPowerLevel, a.mShopHealth),
			(a2.name, a2.mShopName, a2.mDescription, a2.mCost, a2.mHP, a2.mSpeed, a2.mIncreaseJumpStrength, a2.mBalance, a2.mPowerLevel, a2.mShopHealth));
		Assert.Equal(a.mBoes.Select(b => b.name), a2.mBoes.Select(b => b.name));
		Assert.Equal(a.mArmorMaterial.name, a2.mArmorMaterial.name);
	}

	[Fact]
	public void ABankPackPaysOnlyWhenTheStoreSaysSoAndARefundTakesItBack()
	{
		OpenShopWith(0, 0);
		Prime31.IABAndroidManager.billingSupportedEvent(true);
		Touch("BankTab");
		Touch("BankSoftTab");
		Touch("BankSoft Buy");
		Touch("BuyConfirm");
		Assert.True(MegatroidIAPHandler.CurrentlyBuying);
		// A failed purchase ends the buying state and pays nothing.
		Prime31.IABAndroidManager.purchaseFailedEvent("unpaid");
		Assert.False(MegatroidIAPHandler.CurrentlyBuying);
		Assert.Equal(0, GUIAccess.SpaceDollars);

		MainScene.Controller.ShopController.mBankSoft.BuySelected(true);
		// Pays only when the store reports this product bought; a refund of it takes the 5000
		// back.
		Prime31.IABAndroidManager.purchaseSucceededEvent("megatroid.credits.5000");
		Assert.Equal(5000, GUIAccess.SpaceDollars);
		Prime31.IABAndroidManager.purchaseRefundedEvent("megatroid.credits.5000");
		Assert.Equal(0, GUIAccess.SpaceDollars);
	}

	[Fact]
	public void TheStoreFrontShowsOffersAndRewardsALikeOnceBack()
	{
		OpenShopWith(0, 0);
		MainScene.Tap("OfferWall");
		Engine.Run(2);
		Assert.Contains("W3iAndroid.showOfferWall", PluginCalls.Calls);
		MainScene.Tap("LikeUs");
		Engine.Run(2);
		Assert.Equal("http://www.facebook.com/Megatroid", Application.LastOpenedURLForHost);
		Assert.Equal(0, GUIAccess.PremiumCash);
		Engine.Broadcast("OnApplicationPause", false);
		// The Like reward of 10 is paid on resume, and its button is removed.
		Assert.Equal(10, GUIAccess.PremiumCash);
		Assert.False(GameObject.Find("LikeUs") != null);
		Engine.Broadcast("OnApplicationPause", false);
		// A second resume pays nothing more.
		Assert.Equal(10, GUIAccess.PremiumCash);
	}

	[Fact]
	public void AnUpgradeIsBoughtOnceAndTheNextOneIsOffered()
	{
		OpenShopWith(600, 0);
		Touch("PremiumTab");
		Touch("PremUpgradeTab");
		Assert.Equal("Life Pod I", Tab("PremUpgrade").mSelected.ShopName);
		Touch("PremUpgrade Buy");
		Touch("BuyConfirm");
		Assert.Equal(100, GUIAccess.SpaceDollars);
		Assert.Equal(1, PlayerPrefs.GetInt("AddedLivesFromUpgrades"));
		NeoShopData next = Tab("PremUpgrade").mSelected;
		Assert.Equal("Life Pod II", next.ShopName);
		Assert.Equal(NeoShopData.NeoAvail.UNAVAILABLE, next.DetermineAvailability());
		Touch("InventoryTab");
		Touch("InvUpgradeTab");
		Assert.Equal("Life Pod I (owned)", Tab("InvUpgrade").mSelected.ShopName);
	}

	[Fact]
	public void AnOwnedWeaponIsEquippedFromTheInventoryAndStaysEquipped()
	{
		OpenShopWith(1000, 0);
		Touch("BlackMarketTab");
		Touch("RandWeapon Buy");
		Touch("BuyConfirm");
		Touch("InventoryTab");
		NeoShopBase inventory = Tab("InvWeapon");
		Pick(inventory, EquipPlayer.GetWeapon().name);
		// The weapon already equipped has no Equip button.
		Assert.Null(GameObject.Find("InvWeapon Equip"));
		Pick(inventory, "Peashooter");
		Assert.Equal(NeoShopData.NeoAvail.OWNED, inventory.mSelected.DetermineAvailability());
		Touch("InvWeapon Equip");
		Assert.Equal("Peashooter", EquipPlayer.GetWeapon().name);
		Assert.Equal(NeoShopData.NeoAvail.EQUIPPED, inventory.mSelected.DetermineAvailability());
		// Equipping it also saves it as the weapon to load on the next start.
		Assert.Equal("Peashooter", PlayerPrefs.GetString("PWeaponName"));
	}
}
