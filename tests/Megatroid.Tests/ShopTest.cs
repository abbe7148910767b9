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

		Engine.Quit();
		ResetGame();
		Boot();
		Assert.Equal(weapon.mShopName, EquipPlayer.GetWeapon().mShopName);
		Assert.Equal(armor.mShopName, EquipPlayer.GetArmor().mShopName);
		Assert.Equal(1000000 - weapon.mCost - armor.mCost, GUIAccess.SpaceDollars);
	}
}
