using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
	// A touch on a control: EZGUI delivers PRESS when it goes down and TAP when it comes up.
	static void Touch(string name)
	{
		AutoSpriteControlBase c = ((AutoSpriteControlBase[])Object.FindObjectsOfType(typeof(AutoSpriteControlBase))).First(x => x.name == name);
		foreach (POINTER_INFO.INPUT_EVENT e in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP })
		{
			POINTER_INFO ptr = new POINTER_INFO { evt = e, targetObj = c };
			c.OnInput(ref ptr);
		}
		Engine.Run(5);
	}

	static NeoShopBase Tab(string name) { return GameObject.Find(name).GetComponent<NeoShopBase>(); }

	static void OpenShop()
	{
		MainScene.Tap("OKButton");
		MainScene.Controller.GoToShop();
		Engine.Run(60);
	}

	[Fact]
	public void BuysEquipsAndKeepsAWeaponAndArmor()
	{
		Boot();
		GUIAccess.SpaceDollars = 1000000;
		OpenShop();
		Assert.True(GameObject.Find("StoreFront").active);

		Touch("BlackMarketTab");
		NeoShopBase weapons = Tab("RandWeapon");
		Weapon weapon = (Weapon)weapons.mSelected.MyItem;
		Touch("RandWeapon Buy");
		Touch("BuyConfirm");
		Assert.Equal(1000000 - weapon.mCost, GUIAccess.SpaceDollars);
		Assert.Equal(weapon.name, EquipPlayer.GetWeapon().name);

		Touch("RandArmorTab");
		Equipment armor = (Equipment)Tab("RandArmor").mSelected.MyItem;
		Touch("RandArmor Buy");
		Touch("BuyConfirm");
		Assert.Equal(1000000 - weapon.mCost - armor.mCost, GUIAccess.SpaceDollars);
		Assert.Equal(armor.name, EquipPlayer.GetArmor().name);

		Touch("PremiumTab");
		Assert.Equal("Orbus Railgun", Tab("PremWeapon").mSelected.MyItem.name);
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
		Assert.Equal(20, GUIAccess.PremiumCash);
		Assert.Equal(10, BoostManager.GetAmount(BoostType.Credit));
		Assert.Equal(150, new LootResult(100, 0, BoostManager.CreditMultiplier()).Total);

		Prime31.IABAndroidManager.billingSupportedEvent(true);
		Touch("BankTab");
		Touch("BankHard Buy");
		Application.SetPlatformForHost(RuntimePlatform.Android);
		try { Touch("BuyConfirm"); }
		finally { Application.SetPlatformForHost(RuntimePlatform.WindowsPlayer); }
		Assert.Contains("IABAndroid.purchaseProduct megatroid.spacebucks.50", PluginCalls.Calls);
		Engine.Run(30);
		Assert.Equal(20, GUIAccess.PremiumCash);

		Engine.Quit();
		ResetGame();
		Boot();
		Assert.Equal(weapon.mShopName, EquipPlayer.GetWeapon().mShopName);
		Assert.Equal(armor.mShopName, EquipPlayer.GetArmor().mShopName);
		Assert.Equal(1000000 - weapon.mCost - armor.mCost, GUIAccess.SpaceDollars);
	}
}
