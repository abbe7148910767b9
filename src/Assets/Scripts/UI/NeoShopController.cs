/*
 * Runs a tabbed shop screen. A top row of radio buttons picks a section (store front, random,
 * premium, inventory, bank), and a middle row picks a category inside it; each category is tied to
 * one shop panel. Start groups the radios, sets their defaults, fills every panel through
 * NeoShopFiller, hides the panels, and then shows the one that matches the radio values. Each tap
 * goes through a SwitchTo method that sets radio values and then calls
 * FigureOutWhichShopToDisplayAndDoIt, which reads those values back to activate one panel. Static
 * Mark methods fill a shared preview from a NeoShopData, and BuyPopup asks for confirmation and
 * reports the answer through a stored callback. All statics reach the scene through Local, so they
 * need an awoken instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NeoShopController : MonoBehaviour 
{
	/// <summary>
	/// Inspector values that Awake copies into the static properties below, so other code can read
	/// them without a reference to this component.
	/// </summary>
	public StoreManufacturerDisplay mManufacturerDisplayPrefab;
	public GameObject mArmorDisplayPrefab;
	public Vector3 mItemDisplayRotationSpeed;
	/// <summary>
	/// True from BuyPopup until the popup is closed through confirm, cancel or CancelBuy.
	/// </summary>
	public static bool BuyPopupIsUp { get { return buyPopupIsUp; } }
	/// <summary>
	/// These statics hold whatever the most recently awoken instance assigned.
	/// </summary>
	public static GameObject ArmorDisplay { get; private set; }
	public static StoreManufacturerDisplay ManufacturerDisplay { get; private set; }
	public static Vector3 ItemDisplayRotationSpeed { get; private set; }
	public static Vector3 LogoPosition { get; private set; }
	/// <summary>
	/// Local is set here, before Start runs, so the MarkNothingDefault call in Start already finds
	/// it. Any static member that is called before an instance has awoken dereferences a null
	/// Local.
	/// </summary>
	private void Awake()
	{
		Local = this;
		ArmorDisplay = mArmorDisplayPrefab;
		ManufacturerDisplay = mManufacturerDisplayPrefab;
		ItemDisplayRotationSpeed = mItemDisplayRotationSpeed;
	}
	
	#region Datapointers
	/// <summary>
	/// Supplies the currently equipped armor and weapon. The preview shows them when nothing is
	/// selected, and pairs them with a previewed item of the other kind.
	/// </summary>
	public EquipPlayer ElWardrobe;
	#endregion
	#region TopTierRadioButtons
	/// <summary>
	/// Top row of sections. FigureOutWhichShopToDisplayAndDoIt checks these in declaration order,
	/// so if more than one were true, the earliest one would win.
	/// </summary>
	public UIRadioBtn mRadioStoreFront;
	public UIRadioBtn mRadioRandomStore;
	public UIRadioBtn mRadioPremiumStore;
	public UIRadioBtn mRadioInventory;
	public UIRadioBtn mRadioBank;
	#endregion
	#region Randomstore
	/// <summary>
	/// Each section has a parent object that shows or hides its whole middle row of category radios
	/// at once.
	/// </summary>
	public GameObject mRadioRandParent;
	public UIRadioBtn mRadioRandWeapon;
	public UIRadioBtn mRadioRandArmor;
	#endregion
	#region PremiumStore
	public GameObject mRadioPremParent;
	public UIRadioBtn mRadioPremWeapon;
	public UIRadioBtn mRadioPremArmor;
	public UIRadioBtn mRadioPremModule;
	public UIRadioBtn mRadioPremBooster;
	public UIRadioBtn mRadioPremUpgrade;
	#endregion
	#region Inventory
	public GameObject mRadioInvParent;
	public UIRadioBtn mRadioInvWeapon;
	public UIRadioBtn mRadioInvArmor;
	public UIRadioBtn mRadioInvModule;
	public UIRadioBtn mRadioInvUpgrade;
	public UIRadioBtn mRadioInvBooster;
	#endregion
	#region Bank
	public GameObject mRadioBankParent;
	public UIRadioBtn mRadioBankHard;
	public UIRadioBtn mRadioBankSoft;
	#endregion
	/// <summary>
	/// Active only while the store front radio is on; UnsetStores hides it together with the
	/// panels.
	/// </summary>
	public GameObject StoreFrontParent;
	#region Shops
	/// <summary>
	/// One panel per middle-row radio. SetThisStore tells them apart by reference to choose the
	/// matching NeoShopFiller call.
	/// </summary>
	public NeoShopBase mShopRandWeapon;
	public NeoShopBase mShopRandArmor;
	public NeoShopBase mShopPremWeapon;
	public NeoShopBase mShopPremArmor;
	public NeoShopBase mShopPremModule;
	public NeoShopBase mShopPremBooster;
	public NeoShopBase mShopPremUpgrade;
	public NeoShopBase mShopInvWeapon;
	public NeoShopBase mShopInvArmor;
	public NeoShopBase mShopInvModule;
	public NeoShopBase mShopInvUpgrade;
	public NeoShopBase mShopInvBooster;
	/// <summary>
	/// Bank panels are NeoShopBank, so SetThisStore casts them for FillThisBank, and GetIAP
	/// searches their MoneyIAPs arrays.
	/// </summary>
	public NeoShopBank mBankHard;
	public NeoShopBank mBankSoft;
	#endregion
	#region Display
	/// <summary>
	/// The shared preview area. The Mark methods switch it on and fill it, and NoPreview switches
	/// it off.
	/// </summary>
	public GameObject DisplayPort;
	public GameObject mDefaultPreview;
	public SpriteText mDefaultItemTitle;
	public SpriteText mDefaultItemStatsHealth;
	public SpriteText mDefaultItemStatsSpeed;
	public SpriteText mDefaultItemStatsJump;
	public SpriteText mDefaultItemPower;
	public SpriteText mDefaultItemPrice;
	public StatArrowSwitch mDefaultStatArrowPower;
	public StatArrowSwitch mDefaultStatArrowHealth;
	public StatArrowSwitch mDefaultStatArrowSpeed;
	public StatArrowSwitch mDefaultStatArrowJump;
	public SpriteText mDefaultItemDescription;
	/// <summary>
	/// Currency indicator. The Mark methods pass true when the price is a regular credit cost,
	/// false when it is a premium cost, and ChooseNone when no price applies.
	/// </summary>
	public CurrencySwitch mCT;
	public UIScrollList mDefaultItemDescriptionScroll;
	#endregion
	#region SpecificBuyPopup
	public UIPanel mBuyPanel;
	public UIPanel mBuyCockBlock;
	public UIButton mBuyConfirm;
	public UIButton mBuyCancel;
	/// <summary>
	/// The model instance shown inside the buy popup. BuyPopup destroys it and creates a new one
	/// each time, so at most one instance exists.
	/// </summary>
	private GameObject mBuyPreview;
	public Transform mBuyPreviewPos;
	public SpriteText mBuyCost;
	public SpriteText mBuyItemName;
	public SpriteText mBuyItemPower;
	public SpriteText mBuyItemHealth;
	public SpriteText mBuyItemSpeed;
	public SpriteText mBuyItemJump;
	public CurrencySwitch mBuyCT;
	public StatArrowSwitch mBuyStatArrowPower;
	public StatArrowSwitch mBuyStatArrowHealth;
	public StatArrowSwitch mBuyStatArrowSpeed;
	public StatArrowSwitch mBuyStatArrowJump;
	/// <summary>
	/// Callback that receives true when the purchase is confirmed and false when it is cancelled.
	/// </summary>
	public delegate void ConfirmBuyDel(bool buy);
	/// <summary>
	/// Holds only the callback from the latest BuyPopup call; each new popup replaces it.
	/// </summary>
	private ConfirmBuyDel mBuyCall;
	#endregion

    public static bool sPlayerBoughtWeapon = false;
    public static bool sPlayerBoughtArmor = false;
    public static bool sPlayerBoughtModule = false;
    public static bool sPlayerBoughtUpgrade = false;
    public static bool sPlayerBoughtBooster = false;

    #region Private Members
    private static NeoShopController Local;
	private static bool buyPopupIsUp = false;
	private NeoShopData mMarkedItem;
	/// <summary>
	/// Each row's radios share one of these ids, so they exclude each other within the row.
	/// Distinct ids keep the rows independent of one another.
	/// </summary>
	private int mTopTierRadioGroup = 795;//I have to keep these random, because I don't know if anything else responds to the particular group...
	private int mMiddleTierRadioRandomGroup = 796;
	private int mMiddleTierRadioPremiumGroup = 797;
	private int mMiddleTierRadioInventoryGroup = 798;
	private int mMiddleTierRadioBankGroup = 799;
	#endregion

	/// <summary>
	/// Hidden every time this component is enabled.
	/// </summary>
	public GameObject LoadingStore;
	// Use this for initialization
	void Start() 
	{
	#region Simulate RadioGroups
		// Grouping is set up before any Value is assigned below. Turning useParentForGrouping off
		// makes the numeric ids, rather than the transform parents, decide which radios belong
		// together.
		mRadioStoreFront.SetGroup(mTopTierRadioGroup);
		mRadioRandomStore.SetGroup(mTopTierRadioGroup);
		mRadioPremiumStore.SetGroup(mTopTierRadioGroup);
		mRadioInventory.SetGroup(mTopTierRadioGroup);
		mRadioBank.SetGroup(mTopTierRadioGroup);

		mRadioRandWeapon.SetGroup(mMiddleTierRadioRandomGroup);
		mRadioRandArmor.SetGroup(mMiddleTierRadioRandomGroup);
		
		mRadioPremWeapon.SetGroup(mMiddleTierRadioPremiumGroup);
		mRadioPremArmor.SetGroup(mMiddleTierRadioPremiumGroup);
		mRadioPremModule.SetGroup(mMiddleTierRadioPremiumGroup);
		mRadioPremBooster.SetGroup(mMiddleTierRadioPremiumGroup);
		mRadioPremUpgrade.SetGroup(mMiddleTierRadioPremiumGroup);
		
		mRadioInvWeapon.SetGroup(mMiddleTierRadioInventoryGroup);
		mRadioInvArmor.SetGroup(mMiddleTierRadioInventoryGroup);
		mRadioInvModule.SetGroup(mMiddleTierRadioInventoryGroup);
		mRadioInvUpgrade.SetGroup(mMiddleTierRadioInventoryGroup);
		mRadioInvBooster.SetGroup(mMiddleTierRadioInventoryGroup);

		mRadioBankHard.SetGroup(mMiddleTierRadioBankGroup);
		mRadioBankSoft.SetGroup(mMiddleTierRadioBankGroup);

		mRadioStoreFront.useParentForGrouping = false;
		mRadioRandomStore.useParentForGrouping = false;
		mRadioPremiumStore.useParentForGrouping = false;
		mRadioInventory.useParentForGrouping = false;
		mRadioBank.useParentForGrouping = false;

		mRadioRandWeapon.useParentForGrouping = false;
		mRadioRandArmor.useParentForGrouping = false;

		mRadioPremWeapon.useParentForGrouping = false;
		mRadioPremArmor.useParentForGrouping = false;
		mRadioPremModule.useParentForGrouping = false;
		mRadioPremBooster.useParentForGrouping = false;
		mRadioPremUpgrade.useParentForGrouping = false;
		mRadioInvWeapon.useParentForGrouping = false;
		mRadioInvArmor.useParentForGrouping = false;
		mRadioInvModule.useParentForGrouping = false;
		mRadioInvUpgrade.useParentForGrouping = false;
		mRadioInvBooster.useParentForGrouping = false;

		mRadioBankHard.useParentForGrouping = false;
		mRadioBankSoft.useParentForGrouping = false;
	#endregion
	#region DefaultSelectedRadio
		// The store front starts selected. Every middle row also gets a preselected category, so
		// entering a section from the top row finds a category already on.
		mRadioStoreFront.Value = true;
		mRadioRandomStore.Value = false;
		mRadioPremiumStore.Value = false;
		mRadioInventory.Value = false;
		mRadioBank.Value = false;

		mRadioRandWeapon.Value = true;//We need one of the Inventory or Premium, or Random, or Both set to true, otherwise we won't initialize and things go to hell
		mRadioRandArmor.Value = false;

		mRadioPremWeapon.Value  = true;
		mRadioPremArmor.Value = false;
		mRadioPremModule.Value = false;
		mRadioPremBooster.Value = false;
		mRadioPremUpgrade.Value = false;

		mRadioInvWeapon.Value = true;
		mRadioInvArmor.Value = false;
		mRadioInvModule.Value = false;
		mRadioInvUpgrade.Value = false;
		mRadioInvBooster.Value = false;

		mRadioBankHard.Value = true;
		mRadioBankSoft.Value = false;
	#endregion
	#region DISGUSTINGLYCOMPLEXRADIODELEGATECRAP
		// All radios in a row share one handler, and that handler works out which button fired by
		// comparing ptr.targetObj.
		mRadioStoreFront.SetInputDelegate(RadioPressedTopTier);
		mRadioRandomStore.SetInputDelegate(RadioPressedTopTier);
		mRadioPremiumStore.SetInputDelegate(RadioPressedTopTier);
		mRadioInventory.SetInputDelegate(RadioPressedTopTier);
		mRadioBank.SetInputDelegate(RadioPressedTopTier);

		mRadioRandWeapon.SetInputDelegate(RadioPressedMiddleTierRandom);
		mRadioRandArmor.SetInputDelegate(RadioPressedMiddleTierRandom);

		mRadioPremWeapon.SetInputDelegate(RadioPressedMiddleTierPremium);
		mRadioPremArmor.SetInputDelegate(RadioPressedMiddleTierPremium);
		mRadioPremModule.SetInputDelegate(RadioPressedMiddleTierPremium);
		mRadioPremBooster.SetInputDelegate(RadioPressedMiddleTierPremium);
		mRadioPremUpgrade.SetInputDelegate(RadioPressedMiddleTierPremium);

		mRadioInvWeapon.SetInputDelegate(RadioPressedMiddleTierInventory);
		mRadioInvArmor.SetInputDelegate(RadioPressedMiddleTierInventory);
		mRadioInvModule.SetInputDelegate(RadioPressedMiddleTierInventory);
		mRadioInvUpgrade.SetInputDelegate(RadioPressedMiddleTierInventory);
		mRadioInvBooster.SetInputDelegate(RadioPressedMiddleTierInventory);

		mRadioBankHard.SetInputDelegate(RadioPressedMiddleTierBank);
		mRadioBankSoft.SetInputDelegate(RadioPressedMiddleTierBank);
	#endregion
	#region SetInvisibleAllMiddleTierRadios
		// The store front has no categories, so every middle row starts hidden.
		mRadioRandParent.SetActiveRecursively(false);
		mRadioPremParent.SetActiveRecursively(false);
		mRadioInvParent.SetActiveRecursively(false);
		mRadioBankParent.SetActiveRecursively(false);
	#endregion
	#region FillInInitialShops
		// All fourteen panels are filled once here. After this, switching refills a panel only
		// when its RefreshCriteriaMet returns true.
		System.GC.Collect();

		NeoShopFiller.FillAsPremiumWeapon(mShopPremWeapon);
		NeoShopFiller.FillAsPremiumArmor(mShopPremArmor);
		NeoShopFiller.FillAsPremiumModule(mShopPremModule);
		NeoShopFiller.FillAsPremiumBooster(mShopPremBooster);
		NeoShopFiller.FillAsPremiumUpgrade(mShopPremUpgrade);

		NeoShopFiller.FillAsRandomWeapon(mShopRandWeapon);
		NeoShopFiller.FillAsRandomArmor(mShopRandArmor);

		NeoShopFiller.FillAsInventoryWeapon(mShopInvWeapon);
		NeoShopFiller.FillAsInventoryArmor(mShopInvArmor);
		NeoShopFiller.FillAsInventoryModule(mShopInvModule);
		NeoShopFiller.FillAsInventoryUpgrade(mShopInvUpgrade);
		NeoShopFiller.FillAsInventoryBooster(mShopInvBooster);

		NeoShopFiller.FillThisBank(mBankHard);
		NeoShopFiller.FillThisBank(mBankSoft);
	#endregion
	#region Disable Filled shops
		// The panels start hidden. The FigureOutWhichShopToDisplayAndDoIt call at the end of Start
		// also runs UnsetStores, which hides every panel and leaves the store front showing.
		mShopRandWeapon.gameObject.SetActiveRecursively(false);
		mShopRandArmor.gameObject.SetActiveRecursively(false);
		mShopPremWeapon.gameObject.SetActiveRecursively(false);
		mShopPremArmor.gameObject.SetActiveRecursively(false);
		mShopPremModule.gameObject.SetActiveRecursively(false);
		mShopPremBooster.gameObject.SetActiveRecursively(false);
		mShopPremUpgrade.gameObject.SetActiveRecursively(false);
		mShopInvWeapon.gameObject.SetActiveRecursively(false);
		mShopInvArmor.gameObject.SetActiveRecursively(false);
		mShopInvModule.gameObject.SetActiveRecursively(false);
		mShopInvUpgrade.gameObject.SetActiveRecursively(false);
		mShopInvUpgrade.gameObject.SetActiveRecursively(false);
		mBankHard.gameObject.SetActiveRecursively(false);
		mBankSoft.gameObject.SetActiveRecursively(false);
	#endregion
		// Confirm and cancel share BuyDelegate, which tells them apart by target object.
		mBuyConfirm.SetInputDelegate(BuyDelegate);
		mBuyCancel.SetInputDelegate(BuyDelegate);
		
		// The preview is reset to blank text and the equipped gear first. With the store front
		// selected, the next call then hides the preview through NoPreview.
		MarkNothingDefault();
		FigureOutWhichShopToDisplayAndDoIt();
	}
    void OnEnable()
    {
        // Logs an error instead of throwing when no loading object is assigned.
        if (LoadingStore != null)
        {
            LoadingStore.SetActiveRecursively(false);
        }
        else
        {
            Debug.Log("ERROR: COULD NOT FIND LoadingStore WHEN ENABLING");
        }
    }
    void OnDisable()
    {
    }

	/// <summary>
	/// Makes SoundManager.SetGS run once, on the first frame, and not again on later frames.
	/// </summary>
	bool firstUpdate = true;
	// Update is called once per frame
	void Update() 
	{
		if (firstUpdate)
		{
			SoundManager.SetGS();
			firstUpdate = false;
		}
	}
	int mGeomCount = -3;
	int mHeight = 10;
	void SphereDebug()
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		go.transform.position = Vector3.right * mGeomCount + Vector3.down * mHeight;
		mGeomCount++;
		if (mGeomCount >= 4)
		{
			mGeomCount = -3;
			mHeight++;
		}
	}
	/// <summary>
	/// Static access to the scene's EquipPlayer through Local.
	/// </summary>
	public static EquipPlayer Wardrobe() { return Local.ElWardrobe; }
	/// <summary>
	/// Fills the preview for an item-backed entry. The price is the premium cost when that is above
	/// 0, otherwise the credit cost. An owned item shows OWNED in the credit color, while the
	/// currency icon still follows the premium cost. The entry must carry a ListItemTemplateHelp
	/// component, because its colors are read directly.
	/// </summary>
	public static void MarkItem(NeoShopData Mark, bool owned)
	{
		Local.DisplayPort.SetActiveRecursively(true);
		Local.mDefaultPreview.SetActiveRecursively(true);
		Local.mDefaultItemTitle.Text = Mark.ShopName;
		Local.mDefaultItemStatsHealth.Text = Mark.StatsHealth;
		Local.mDefaultItemStatsSpeed.Text  = Mark.StatsSpeed;
		Local.mDefaultItemStatsJump.Text  = Mark.StatsJump;
		Local.mDefaultItemPower.Text = Mark.StatsPower.ToString();
		Local.mDefaultStatArrowPower.ChooseArrow(Mark.StatArrowPower);
		Local.mDefaultStatArrowHealth.ChooseArrow(Mark.StatArrowHealth);
		Local.mDefaultStatArrowSpeed.ChooseArrow(Mark.StatArrowSpeed);
		Local.mDefaultStatArrowJump.ChooseArrow(Mark.StatArrowJump);
		if (!owned)
		{
			// Example: mPremiumCost 0 and mCost 500 give "500", and the credit icon is chosen
			// below. mPremiumCost 25 gives "25" with the premium icon.
			Local.mDefaultItemPrice.Text = Mark.MyItem != null ? 
				Mark.MyItem.mPremiumCost > 0 ? 
					Mark.MyItem.mPremiumCost.ToString() 
					: Mark.MyItem.mCost.ToString() 
				: string.Empty;
			ListItemTemplateHelp helper = Mark.GetComponent<ListItemTemplateHelp>();
			// IsAvailble decides between the currency color and the unaffordable color.
			if (Mark.MyItem.IsAvailble())
			{
				Local.mDefaultItemPrice.SetColor(Mark.MyItem.mPremiumCost > 0 ? helper.SpaceBucksColor : helper.CreditColor);
			}
			else
			{
				Local.mDefaultItemPrice.SetColor(helper.InAffordableColor);
			}
			Local.mCT.Choose(Mark.MyItem.mPremiumCost > 0 ? false : true);
		}
		else
		{
			Local.mDefaultItemPrice.Text = "OWNED";
			ListItemTemplateHelp helper = Mark.GetComponent<ListItemTemplateHelp>();
			Local.mDefaultItemPrice.SetColor(helper.CreditColor);
			Local.mCT.Choose(Mark.MyItem.mPremiumCost > 0 ? false : true);
		}
		Local.mDefaultItemDescription.Text = Mark.Description;
		Local.mDefaultItemDescriptionScroll.ScrollListTo(0);
		Local.mDefaultItemDescriptionScroll.RepositionItems();
		// A weapon is previewed with the armor the player currently wears, and armor with the
		// current weapon. Any other type shows the equipped pair unchanged. The casts assume
		// MyItem's runtime type matches Mark.Type.
		switch (Mark.Type)
		{
		case NeoShopData.NeoType.WEAPON:
            GUIAccess.DisplayWeapon( (Weapon)Mark.MyItem, Local.ElWardrobe.mArmor );
            break;
		case NeoShopData.NeoType.ARMOR:
            GUIAccess.DisplayArmor( (Equipment)Mark.MyItem, Local.ElWardrobe.mWeapon );
            break;
		default:
            GUIAccess.DisplayArmor( Local.ElWardrobe.mArmor, Local.ElWardrobe.mWeapon );
            break;
		}
	}
	/// <summary>
	/// Fills the preview for a booster. The price and the display object are both chosen by
	/// mBoostType through BoostManager and NeoShopData. Affordability is measured against premium
	/// cash only, the currency icon is always the premium one, and every stat arrow is disabled.
	/// </summary>
	public static void MarkBooster( NeoShopData Mark, bool owned )
	{
		Local.DisplayPort.SetActiveRecursively(true);
		Local.mDefaultPreview.SetActiveRecursively(true);
		Local.mDefaultItemTitle.Text = Mark.ShopName;
		Local.mDefaultItemStatsHealth.Text = Mark.StatsHealth;
		Local.mDefaultItemStatsSpeed.Text  = Mark.StatsSpeed;
		Local.mDefaultItemStatsJump.Text  = Mark.StatsJump;
		Local.mDefaultItemPower.Text = Mark.StatsPower;
		// A boost type outside these four cases leaves the price text and the displayed object as
		// the previous mark left them.
		switch (Mark.mBoostType)
		{
		case BoostType.Credit:
            Local.mDefaultItemPrice.Text = BoostManager.CreditCost().ToString();
			DisplayPortController.DisplayObject( NeoShopData.CreditsBoosterDP(), NeoShopData.CreditsBoosterMF());
            break;
		case BoostType.Exp:
            Local.mDefaultItemPrice.Text = BoostManager.ExpCost().ToString();
			DisplayPortController.DisplayObject( NeoShopData.ExpBoosterDP(), NeoShopData.ExpBoosterMF());
            break;
		case BoostType.Jetpack:
            Local.mDefaultItemPrice.Text = BoostManager.JetpackCost().ToString();
			DisplayPortController.DisplayObject( NeoShopData.JetpackBoosterDP(), NeoShopData.JetpackBoosterMF());
            break;
		case BoostType.Game:
            Local.mDefaultItemPrice.Text = BoostManager.GameCost().ToString();
			DisplayPortController.DisplayObject( NeoShopData.GameBoosterDP(), NeoShopData.GameBoosterMF());
            break;
		}
		ListItemTemplateHelp helper = Mark.GetComponent<ListItemTemplateHelp>();
		// Example: PremiumCash 30 against a cost of 25 gives the premium color; against a cost of
		// 40 it gives the unaffordable color.
		if (GUIAccess.PremiumCash >= BoostManager.Cost(Mark.mBoostType))
		{
			Local.mDefaultItemPrice.SetColor(helper.SpaceBucksColor);
		}
		else
		{
			Local.mDefaultItemPrice.SetColor(helper.InAffordableColor);
		}
		// Checked after affordability, so an owned booster always ends as OWNED in the credit
		// color.
		if (owned)
		{
			Local.mDefaultItemPrice.Text = "OWNED";
			Local.mDefaultItemPrice.SetColor(helper.CreditColor);
		}
		Local.mCT.Choose(false);
		Local.mDefaultStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultItemDescription.Text = Mark.Description;
		Local.mDefaultItemDescriptionScroll.ScrollListTo(0);
		Local.mDefaultItemDescriptionScroll.RepositionItems();
	}
	/// <summary>
	/// Fills the preview for a bank entry. There is no price, no currency icon and no stat arrows.
	/// The entry's IAP display object is shown when it exists; otherwise the equipped gear is
	/// shown.
	/// </summary>
	public static void MarkMoney( NeoShopData Mark )
	{
		Local.DisplayPort.SetActiveRecursively(true);
		Local.mDefaultPreview.SetActiveRecursively(true);
		Local.mDefaultItemTitle.Text = Mark.ShopName;
		Local.mDefaultItemStatsHealth.Text = Mark.StatsHealth;
		Local.mDefaultItemStatsSpeed.Text  = Mark.StatsSpeed;
		Local.mDefaultItemStatsJump.Text  = Mark.StatsJump;
		Local.mDefaultItemPower.Text = Mark.StatsPower;
		Local.mDefaultItemPrice.Text = string.Empty;
		Local.mCT.ChooseNone();
		Local.mDefaultStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
		if (Mark.mMoneyIAP != null && Mark.mMoneyIAP.DisplayItemDP != null)
			DisplayPortController.DisplayObject( Mark.mMoneyIAP.DisplayItemDP, "bank" );
		else
			GUIAccess.DisplayArmor( Local.ElWardrobe.mArmor, Local.ElWardrobe.mWeapon );
		Local.mDefaultItemDescription.Text = Mark.Description;
		Local.mDefaultItemDescriptionScroll.ScrollListTo(0);
		Local.mDefaultItemDescriptionScroll.RepositionItems();
	}
	/// <summary>
	/// Fills the preview for an upgrade, with all four stat texts blank. The price is Spacebucks
	/// when that is above 0, otherwise Credits. Affordability compares premium cash with
	/// Spacebucks, or SpaceDollars with Credits. Example: Spacebucks 0, Credits 200 and
	/// SpaceDollars 150 give "200" in the unaffordable color with the credit icon.
	/// </summary>
	public static void MarkUpgrade( NeoShopData Mark, bool owned )
	{
		Local.DisplayPort.SetActiveRecursively(true);
		Local.mDefaultPreview.SetActiveRecursively(true);
		Local.mDefaultItemTitle.Text = Mark.ShopName;
		Local.mDefaultItemStatsHealth.Text = string.Empty;
		Local.mDefaultItemStatsSpeed.Text  = string.Empty;
		Local.mDefaultItemStatsJump.Text  = string.Empty;
		Local.mDefaultItemPower.Text = string.Empty;
		// Whichever branch runs next overrides this with Choose.
		Local.mCT.ChooseNone();
		if (!owned)
		{
			Local.mDefaultItemPrice.Text = Mark.mUpgrade != null ? 
				Mark.mUpgrade.Spacebucks > 0 ? 
					Mark.mUpgrade.Spacebucks.ToString() 
					: Mark.mUpgrade.Credits.ToString() 
				: string.Empty;
			ListItemTemplateHelp helper = Mark.GetComponent<ListItemTemplateHelp>();
			if ( Mark.mUpgrade.Spacebucks > 0 ? 
				GUIAccess.PremiumCash >= Mark.mUpgrade.Spacebucks : 
				GUIAccess.SpaceDollars >= Mark.mUpgrade.Credits )
			{
				Local.mDefaultItemPrice.SetColor(Mark.mUpgrade.Spacebucks > 0 ? helper.SpaceBucksColor : helper.CreditColor);
			}
			else
			{
				Local.mDefaultItemPrice.SetColor(helper.InAffordableColor);
			}
			Local.mCT.Choose(Mark.mUpgrade.Spacebucks > 0 ? false : true);
		}
		else
		{
			Local.mDefaultItemPrice.Text = "OWNED";
			ListItemTemplateHelp helper = Mark.GetComponent<ListItemTemplateHelp>();
			Local.mDefaultItemPrice.SetColor(helper.CreditColor);
			Local.mCT.Choose(Mark.mUpgrade.Spacebucks > 0 ? false : true);
		}
		Local.mDefaultStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
		// With no upgrade attached, the display port keeps whatever object was shown before.
		if (Mark.mUpgrade != null)
		{
			DisplayPortController.DisplayObject(Mark.mUpgrade.UpgradeDisplayPort, Mark.mUpgrade.UpgradeManufacturer);
		}
		Local.mDefaultItemDescription.Text = Mark.Description;
		Local.mDefaultItemDescriptionScroll.ScrollListTo(0);
		Local.mDefaultItemDescriptionScroll.RepositionItems();
	}
	/// <summary>
	/// Clears every text field and arrow and shows the equipped armor and weapon. Start calls it
	/// before choosing a shop, and the store front later hides the preview again.
	/// </summary>
	public static void MarkNothingDefault()
	{
		Local.DisplayPort.SetActiveRecursively(true);
		Local.mDefaultPreview.SetActiveRecursively(true);
		Local.mDefaultItemTitle.Text = string.Empty;
		Local.mDefaultItemStatsHealth.Text = string.Empty;
		Local.mDefaultItemStatsSpeed.Text  = string.Empty;
		Local.mDefaultItemStatsJump.Text  = string.Empty;
		Local.mDefaultItemPower.Text = string.Empty;
		Local.mDefaultItemPrice.Text = string.Empty;
		Local.mDefaultItemDescription.Text = string.Empty;
		Local.mCT.ChooseNone();
		Local.mDefaultStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
		Local.mDefaultItemDescriptionScroll.ScrollListTo(0);
		Local.mDefaultItemDescriptionScroll.RepositionItems();
		GUIAccess.DisplayArmor( Local.ElWardrobe.mArmor, Local.ElWardrobe.mWeapon );
	}
	/// <summary>
	/// Hides the preview area without clearing its contents, so the next Mark call only has to
	/// switch it back on.
	/// </summary>
	public static void NoPreview()
	{
		Local.DisplayPort.SetActiveRecursively(false);
		Local.mDefaultPreview.SetActiveRecursively(false);
	}
	/// <summary>
	/// Opens the confirmation popup and stores CBD for BuyDelegate or CancelBuy to call.
	/// Item-backed entries are handled first whatever their Type; after them come consumables,
	/// money and upgrades. A type matching none of these leaves the previous popup texts in place.
	/// Every path then builds a fresh preview model from the entry.
	/// </summary>
	public static void BuyPopup( ConfirmBuyDel CBD, NeoShopData selected )
	{
		Local.mBuyCockBlock.BringIn();
		Local.mBuyPanel.BringIn();
		buyPopupIsUp = true;
		Local.mBuyCall = CBD;
		if (selected.MyItem != null)
		{
			Local.mBuyItemPower.Text = string.Empty;
			Local.mBuyItemHealth.Text = string.Empty;
			Local.mBuyItemSpeed.Text = string.Empty;
			Local.mBuyItemJump.Text = string.Empty;
			Local.mBuyCost.Text = string.Empty;
			Local.mBuyItemName.Text = string.Empty;
			Local.mBuyCost.Text = selected.MyItem.mPremiumCost > 0 ? selected.MyItem.mPremiumCost.ToString() : selected.MyItem.mCost.ToString();
			Local.mBuyItemName.Text = selected.MyItem.mShopName;
			Local.mBuyItemPower.Text = selected.StatsPower;
			Local.mBuyItemHealth.Text = selected.StatsHealth;
			Local.mBuyItemSpeed.Text = selected.StatsSpeed;
			Local.mBuyItemJump.Text = selected.StatsJump;
			Local.mBuyStatArrowPower.ChooseArrow( selected.StatArrowPower );
			Local.mBuyStatArrowHealth.ChooseArrow( selected.StatArrowHealth );
			Local.mBuyStatArrowSpeed.ChooseArrow( selected.StatArrowSpeed );
			Local.mBuyStatArrowJump.ChooseArrow( selected.StatArrowJump );
			// True picks the credit icon, which matches the branch above that shows mCost whenever
			// the premium cost is not above 0.
			Local.mBuyCT.Choose(selected.MyItem.mPremiumCost < 1);
		}
		else if (selected.Type == NeoShopData.NeoType.CONSUMABLE)
		{
			Local.mBuyItemPower.Text = string.Empty;
			Local.mBuyItemHealth.Text = string.Empty;
			Local.mBuyItemSpeed.Text = string.Empty;
			Local.mBuyItemJump.Text = string.Empty;
			// Each boost type has a fixed display name and a cost taken from BoostManager, and the
			// currency is always premium.
			switch (selected.mBoostType)
			{
			case BoostType.Credit:
				Local.mBuyItemName.Text = "Credits Booster";
            	Local.mBuyCost.Text = BoostManager.CreditCost().ToString();
            break;
			case BoostType.Exp:
				Local.mBuyItemName.Text =  "Experience Booster";
				Local.mBuyCost.Text = BoostManager.ExpCost().ToString();
            break;
			case BoostType.Jetpack:
				Local.mBuyItemName.Text = "Jetpack Whatever";
				Local.mBuyCost.Text = BoostManager.JetpackCost().ToString();
            break;
			case BoostType.Game:
				Local.mBuyItemName.Text = "Game Booster";
				Local.mBuyCost.Text = BoostManager.GameCost().ToString();
            break;
			}
			Local.mBuyStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyCT.Choose(false);
		}
		else if (selected.Type == NeoShopData.NeoType.MONEY)
		{
			Local.mBuyItemPower.Text = string.Empty;
			Local.mBuyItemHealth.Text = string.Empty;
			Local.mBuyItemSpeed.Text = string.Empty;
			Local.mBuyItemJump.Text = string.Empty;
			// Bank entries show only the IAP name, with no cost and no currency icon.
			Local.mBuyCost.Text = string.Empty;
			Local.mBuyItemName.Text = selected.mMoneyIAP.Name;
			Local.mBuyStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyCT.ChooseNone();
		}
		else if (selected.Type == NeoShopData.NeoType.UPGRADE)
		{
			Local.mBuyItemPower.Text = string.Empty;
			Local.mBuyItemHealth.Text = string.Empty;
			Local.mBuyItemSpeed.Text = string.Empty;
			Local.mBuyItemJump.Text = string.Empty;
			Local.mBuyStatArrowPower.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowHealth.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowSpeed.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyStatArrowJump.ChooseArrow(StatArrowType.DISABLED);
			Local.mBuyCost.Text = selected.mUpgrade.Spacebucks > 0 ? selected.mUpgrade.Spacebucks.ToString() : selected.mUpgrade.Credits.ToString();
			Local.mBuyItemName.Text = selected.mUpgrade.ShopName;
			Local.mBuyCT.Choose(selected.mUpgrade.Spacebucks > 0 ? false : true);
		}
		// The previous preview model is destroyed first, so repeated popups do not pile up
		// instances under mBuyPreviewPos.
		if (Local.mBuyPreview != null)
		{
			GameObject.Destroy(Local.mBuyPreview);
		}
		// The instance is placed at the anchor in world space, using the entry's start rotation,
		// and then parented to the anchor.
		Local.mBuyPreview = GameObject.Instantiate(selected.GetItemDisplay(), Local.mBuyPreviewPos.position, selected.GetStartRot()) as GameObject;
		Local.mBuyPreview.transform.parent = Local.mBuyPreviewPos;
		// The scale is doubled after parenting, so the doubling applies to the local scale under
		// the anchor.
		Local.mBuyPreview.transform.localScale = Local.mBuyPreview.transform.localScale * 2.0f;
	}
	/// <summary>
	/// Static route for closing the popup from code. It clears the flag and reports false only when
	/// a callback has been stored.
	/// </summary>
	public static void CancelBuy()
	{
		Local.mBuyPanel.Dismiss();
		Local.mBuyCockBlock.Dismiss();
		buyPopupIsUp = false;
        if (Local.mBuyCall != null)
            Local.mBuyCall(false);
	}
	/// <summary>
	/// Responds only to taps. Both buttons dismiss the panels and clear the flag before invoking
	/// the callback, so the callback already sees BuyPopupIsUp as false and can open another popup.
	/// </summary>
	public void BuyDelegate( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mBuyConfirm)
			{
				mBuyPanel.Dismiss();
				mBuyCockBlock.Dismiss();
				buyPopupIsUp = false;
				mBuyCall(true);
				return;
			}
			if (ptr.targetObj == mBuyCancel)
			{
				mBuyPanel.Dismiss();
				mBuyCockBlock.Dismiss();
				buyPopupIsUp = false;
                mBuyCall(false);
                return;
            }
        }
    }

	#region Convenience Functions
	/// <summary>
	/// Searches the hard bank first and then the soft bank, matching AndroidProductID exactly. The
	/// first match wins, so a duplicate ID in the soft bank is never returned. Returns null when
	/// there is no match.
	/// </summary>
	public static MoneyIAP GetIAP(string ProductID)
	{
		for (int i = 0; i < Local.mBankHard.MoneyIAPs.Length; i++)
		{
			if (Local.mBankHard.MoneyIAPs[i].AndroidProductID == ProductID)
			{
				return Local.mBankHard.MoneyIAPs[i];
			}
		}
		for (int i = 0; i < Local.mBankSoft.MoneyIAPs.Length; i++)
		{
			if (Local.mBankSoft.MoneyIAPs[i].AndroidProductID == ProductID)
			{
				return Local.mBankSoft.MoneyIAPs[i];
			}
		}
		return null;
	}
	#endregion
	#region Radio Functions
	/// <summary>
	/// Non-tap input events and unknown targets are ignored; each tap dispatches to the matching
	/// section switch.
	/// </summary>
	public void RadioPressedTopTier(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mRadioStoreFront)
			{
				SwitchToStoreFront();
			}
			else if (ptr.targetObj == mRadioRandomStore)
			{
				SwitchToRandom();
			}
			else if (ptr.targetObj == mRadioPremiumStore)
			{
				SwitchToPremium();
			}
			else if (ptr.targetObj == mRadioInventory)
			{
				SwitchToInventory();
			}
			else if (ptr.targetObj == mRadioBank)
			{
				SwitchToBank();
			}
		}
	}
	/// <summary>
	/// The middle-row handlers follow the same pattern, each covering only its own section's
	/// category radios.
	/// </summary>
	public void RadioPressedMiddleTierRandom(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mRadioRandWeapon)
			{
				SwitchToRandWeapon();
			}
			else if (ptr.targetObj == mRadioRandArmor)
			{
				SwitchToRandArmor();
			}
		}
	}
	public void RadioPressedMiddleTierPremium(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mRadioPremWeapon)
			{
				SwitchToPremWeapon();
			}
			else if (ptr.targetObj == mRadioPremArmor)
			{
				SwitchToPremArmor();
			}
			else if (ptr.targetObj == mRadioPremModule)
			{
				SwitchToPremModule();
			}
			else if (ptr.targetObj == mRadioPremBooster)
			{
				SwitchToPremBooster();
			}
			else if (ptr.targetObj == mRadioPremUpgrade)
			{
				SwitchToPremUpgrade();
			}
		}
	}
	public void RadioPressedMiddleTierInventory(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mRadioInvWeapon)
			{
				SwitchToInvWeapon();
			}
			else if (ptr.targetObj == mRadioInvArmor)
			{
				SwitchToInvArmor();
			}
			else if (ptr.targetObj == mRadioInvModule)
			{
				SwitchToInvModule();
			}
			else if (ptr.targetObj == mRadioInvUpgrade)
			{
				SwitchToInvUpgrade();
			}
			else if (ptr.targetObj == mRadioInvBooster)
			{
				SwitchToInvBooster();
			}
		}
	}
	public void RadioPressedMiddleTierBank(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj == mRadioBankHard)
			{
				SwitchToBankHard();
			}
			else if (ptr.targetObj == mRadioBankSoft)
			{
				SwitchToBankSoft();
			}
		}
	}
	/// <summary>
	/// Each public section switch runs its Sub helper to set the radios and rows, then re-reads the
	/// radios to pick a panel.
	/// </summary>
	public void SwitchToStoreFront()
	{
		SwitchToStoreFrontSub();
		FigureOutWhichShopToDisplayAndDoIt();
	}
	/// <summary>
	/// Sets the top-row values explicitly, not relying on the radio group alone, because
	/// FigureOutWhichShopToDisplayAndDoIt reads these values right afterwards. The store front
	/// hides every middle row.
	/// </summary>
	void SwitchToStoreFrontSub()
	{
		mRadioRandomStore.Value = false;
		mRadioPremiumStore.Value = false;
		mRadioInventory.Value = false;
		mRadioBank.Value = false;
		mRadioStoreFront.Value = true;
		mRadioPremParent.SetActiveRecursively(false);
		mRadioRandParent.SetActiveRecursively(false);
		mRadioInvParent.SetActiveRecursively(false);
		mRadioBankParent.SetActiveRecursively(false);
	}
	public void SwitchToRandom()
	{
		SwitchToRandomSub();
		FigureOutWhichShopToDisplayAndDoIt();
	}
	/// <summary>
	/// The section Sub helpers show only their own middle row and hide the other three.
	/// </summary>
	void SwitchToRandomSub()
	{
		mRadioStoreFront.Value = false;
		mRadioPremiumStore.Value = false;
		mRadioInventory.Value = false;
		mRadioBank.Value = false;
		mRadioRandomStore.Value = true;
		mRadioPremParent.SetActiveRecursively(false);
		mRadioRandParent.SetActiveRecursively(true);
		mRadioInvParent.SetActiveRecursively(false);
		mRadioBankParent.SetActiveRecursively(false);
	}
	public void SwitchToPremium()
	{
		SwitchToPremiumSub();
		FigureOutWhichShopToDisplayAndDoIt();
	}
	void SwitchToPremiumSub()
	{
		mRadioStoreFront.Value = false;
		mRadioRandomStore.Value = false;
		mRadioInventory.Value = false;
		mRadioBank.Value = false;
		mRadioPremiumStore.Value = true;
		mRadioPremParent.SetActiveRecursively(true);
		mRadioRandParent.SetActiveRecursively(false);
		mRadioInvParent.SetActiveRecursively(false);
		mRadioBankParent.SetActiveRecursively(false);
	}
	public void SwitchToInventory()
	{
		SwitchToInventorySub();
		FigureOutWhichShopToDisplayAndDoIt();
	}
	void SwitchToInventorySub()
	{
		mRadioStoreFront.Value = false;
		mRadioRandomStore.Value = false;
		mRadioPremiumStore.Value = false;
		mRadioBank.Value = false;
		mRadioInventory.Value = true;
		mRadioPremParent.SetActiveRecursively(false);
		mRadioRandParent.SetActiveRecursively(false);
		mRadioInvParent.SetActiveRecursively(true);
		mRadioBankParent.SetActiveRecursively(false);
	}
	public void SwitchToBank()
	{
		SwitchToBankSub();
		FigureOutWhichShopToDisplayAndDoIt();
	}
	void SwitchToBankSub()
	{
		mRadioStoreFront.Value = false;
		mRadioRandomStore.Value = false;
		mRadioPremiumStore.Value = false;
		mRadioInventory.Value = false;
		mRadioBank.Value = true;
		mRadioPremParent.SetActiveRecursively(false);
		mRadioRandParent.SetActiveRecursively(false);
		mRadioInvParent.SetActiveRecursively(false);
		mRadioBankParent.SetActiveRecursively(true);
	}
	/// <summary>
	/// Calls the section Sub first, so a category switch made from code also selects its section
	/// before the category radio is set.
	/// </summary>
	public void SwitchToRandWeapon()
	{
		SwitchToRandomSub();
		mRadioRandArmor.Value = false;
		mRadioRandWeapon.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToRandArmor()
	{
		SwitchToRandomSub();
		mRadioRandWeapon.Value = false;
		mRadioRandArmor.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	/// <summary>
	/// Clears the other four premium categories before setting this one, so the panel lookup sees
	/// exactly one premium category on.
	/// </summary>
	public void SwitchToPremWeapon()
	{
		SwitchToPremiumSub();
		mRadioPremUpgrade.Value = false;
		mRadioPremArmor.Value = false;
		mRadioPremModule.Value = false;
		mRadioPremBooster.Value = false;

		mRadioPremWeapon.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToPremArmor()
	{
		SwitchToPremiumSub();
		mRadioPremUpgrade.Value = false;
		mRadioPremWeapon.Value = false;
		mRadioPremModule.Value = false;
		mRadioPremBooster.Value = false;

		mRadioPremArmor.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToPremModule()
	{
		SwitchToPremiumSub();
		mRadioPremUpgrade.Value = false;
		mRadioPremWeapon.Value = false;
		mRadioPremArmor.Value = false;
		mRadioPremBooster.Value = false;

		mRadioPremModule.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToPremBooster()
	{
		SwitchToPremiumSub();
		mRadioPremUpgrade.Value = false;
		mRadioPremWeapon.Value = false;
		mRadioPremArmor.Value = false;
		mRadioPremModule.Value = false;

		mRadioPremBooster.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToPremUpgrade()
	{
		SwitchToPremiumSub();
		mRadioPremWeapon.Value = false;
		mRadioPremArmor.Value = false;
		mRadioPremModule.Value = false;
		mRadioPremBooster.Value = false;

		mRadioPremUpgrade.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToInvWeapon()
	{
		SwitchToInventorySub();
		mRadioInvUpgrade.Value = false;
		mRadioInvArmor.Value = false;
		mRadioInvModule.Value = false;
		mRadioInvBooster.Value = false;

		mRadioInvWeapon.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToInvArmor()
	{
		SwitchToInventorySub();
		mRadioInvUpgrade.Value = false;
		mRadioInvWeapon.Value = false;
		mRadioInvModule.Value = false;
		mRadioInvBooster.Value = false;

		mRadioInvArmor.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToInvModule()
	{
		SwitchToInventorySub();
		mRadioInvUpgrade.Value = false;
		mRadioInvWeapon.Value = false;
		mRadioInvArmor.Value = false;
		mRadioInvBooster.Value = false;

		mRadioInvModule.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToInvUpgrade()
	{
		SwitchToInventorySub();
		mRadioInvWeapon.Value = false;
		mRadioInvArmor.Value = false;
		mRadioInvModule.Value = false;
		mRadioInvBooster.Value = false;

		mRadioInvUpgrade.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToInvBooster()
	{
		SwitchToInventorySub();
		mRadioInvWeapon.Value = false;
		mRadioInvArmor.Value = false;
		mRadioInvModule.Value = false;
		mRadioInvUpgrade.Value = false;

		mRadioInvBooster.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToBankHard()
	{
		SwitchToBankSub();
		mRadioBankSoft.Value = false;

		mRadioBankHard.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	public void SwitchToBankSoft()
	{
		SwitchToBankSub();
		mRadioBankHard.Value = false;

		mRadioBankSoft.Value = true;
		FigureOutWhichShopToDisplayAndDoIt();
	}
	/// <summary>
	/// Reads the radios in priority order and activates one panel. When a section is on but none of
	/// its categories is, the first category is turned on and shown. Example: premium on with every
	/// premium category off turns the weapon radio on and shows mShopPremWeapon. When no top-row
	/// radio is on, nothing changes.
	/// </summary>
	void FigureOutWhichShopToDisplayAndDoIt()
	{
		if (mRadioStoreFront.Value)
		{
			// Hides every panel, then hides the preview, then shows the store front.
			UnsetStores();
			NoPreview();
			StoreFrontParent.SetActiveRecursively(true);
		}
		else if (mRadioRandomStore.Value)
		{
			if (mRadioRandWeapon.Value)
			{
				SetThisStore(mShopRandWeapon);
			}
			else if (mRadioRandArmor.Value)
			{
				SetThisStore(mShopRandArmor);
			}
			else
			{
				mRadioRandArmor.Value = false;
				mRadioRandWeapon.Value = true;
				SetThisStore(mShopRandWeapon);
			}
		}
		else if (mRadioPremiumStore.Value)
		{
			if (mRadioPremWeapon.Value)
			{
				SetThisStore(mShopPremWeapon);
			}
			else if (mRadioPremArmor.Value)
			{
				SetThisStore(mShopPremArmor);
			}
			else if (mRadioPremModule.Value)
			{
				SetThisStore(mShopPremModule);
			}
			else if (mRadioPremBooster.Value)
			{
				SetThisStore(mShopPremBooster);
			}
			else if (mRadioPremUpgrade.Value)
			{
				SetThisStore(mShopPremUpgrade);
			}
			else
			{
				mRadioPremUpgrade.Value = false;
				mRadioPremArmor.Value = false;
				mRadioPremModule.Value = false;
				mRadioPremBooster.Value = false;
				mRadioPremWeapon.Value = true;
				SetThisStore(mShopPremWeapon);
			}
		}
		else if (mRadioInventory.Value)
		{
			if (mRadioInvWeapon.Value)
			{
				SetThisStore(mShopInvWeapon);
			}
			else if (mRadioInvArmor.Value)
			{
				SetThisStore(mShopInvArmor);
			}
			else if (mRadioInvModule.Value)
			{
				SetThisStore(mShopInvModule);
			}
			else if (mRadioInvUpgrade.Value)
			{
				SetThisStore(mShopInvUpgrade);
			}
			else if (mRadioInvBooster.Value)
			{
				SetThisStore(mShopInvBooster);
			}
			else
			{
				mRadioInvUpgrade.Value = false;
				mRadioInvArmor.Value = false;
				mRadioInvModule.Value = false;
				mRadioInvBooster.Value = false;
				mRadioInvWeapon.Value = true;
				SetThisStore(mShopInvWeapon);
			}
		}
		else if (mRadioBank.Value)
		{
			if (mRadioBankHard.Value)
			{
				SetThisStore(mBankHard);
			}
			else if (mRadioBankSoft.Value)
			{
				SetThisStore(mBankSoft);
			}
			else
			{
				mRadioBankSoft.Value = false;
				mRadioBankHard.Value = true;
				SetThisStore(mBankHard);
			}
		}
	}
	/// <summary>
	/// Hides everything, activates the chosen panel, and refills it only when the panel reports
	/// that its refresh criteria are met. The filler is picked by reference identity, so a panel
	/// not held in these fields is activated and focused but never refilled. The order is fixed:
	/// activation first, then the optional refill, then sound state, then focus.
	/// </summary>
	void SetThisStore(NeoShopBase store)
	{
		UnsetStores();
		store.gameObject.SetActiveRecursively(true);
		if (store.RefreshCriteriaMet())
		{
			System.GC.Collect();
			if (store == mShopPremWeapon)
			{
				NeoShopFiller.FillAsPremiumWeapon(store);
			}
			else if (store == mShopPremArmor)
			{
				NeoShopFiller.FillAsPremiumArmor(store);
			}
			else if (store == mShopPremModule)
			{
				NeoShopFiller.FillAsPremiumModule(store);
			}
			else if (store == mShopPremBooster)
			{
				NeoShopFiller.FillAsPremiumBooster(store);
			}
			else if (store == mShopPremUpgrade)
			{
				NeoShopFiller.FillAsPremiumUpgrade(store);
			}
			else if (store == mShopRandWeapon)
			{
				NeoShopFiller.FillAsRandomWeapon(store);
			}
			else if (store == mShopRandArmor)
			{
				NeoShopFiller.FillAsRandomArmor(store);
			}
			else if (store == mShopInvWeapon)
			{
				NeoShopFiller.FillAsInventoryWeapon(store);
			}
			else if (store == mShopInvArmor)
			{
				NeoShopFiller.FillAsInventoryArmor(store);
			}
			else if (store == mShopInvModule)
			{
				NeoShopFiller.FillAsInventoryModule(store);
			}
			else if (store == mShopInvUpgrade)
			{
				NeoShopFiller.FillAsInventoryUpgrade(store);
			}
			else if (store == mShopInvBooster)
			{
				NeoShopFiller.FillAsInventoryBooster(store);
			}
			else if (store == mBankHard)
			{
				NeoShopFiller.FillThisBank((NeoShopBank)store);
			}
			else if (store == mBankSoft)
			{
				NeoShopFiller.FillThisBank((NeoShopBank)store);
			}
		}
		// Runs on every panel switch as well as on the first frame.
		SoundManager.SetGS();
		store.RecieveFocus();
	}
	/// <summary>
	/// Hides the store front and all fourteen panels; SetThisStore then re-enables only the panel
	/// it was given.
	/// </summary>
	void UnsetStores()
	{
		StoreFrontParent.SetActiveRecursively(false);
		mShopRandWeapon.gameObject.SetActiveRecursively(false);
		mShopRandArmor.gameObject.SetActiveRecursively(false);
		mShopPremWeapon.gameObject.SetActiveRecursively(false);
		mShopPremArmor.gameObject.SetActiveRecursively(false);
		mShopPremModule.gameObject.SetActiveRecursively(false);
		mShopPremBooster.gameObject.SetActiveRecursively(false);
		mShopPremUpgrade.gameObject.SetActiveRecursively(false);
		mShopInvWeapon.gameObject.SetActiveRecursively(false);
		mShopInvArmor.gameObject.SetActiveRecursively(false);
		mShopInvModule.gameObject.SetActiveRecursively(false);
		mShopInvUpgrade.gameObject.SetActiveRecursively(false);
		mShopInvBooster.gameObject.SetActiveRecursively(false);
		mBankHard.gameObject.SetActiveRecursively(false);
		mBankSoft.gameObject.SetActiveRecursively(false);
	}
	#endregion
	#region Static helpers
	/// <summary>
	/// Compares references only, so two distinct but equal-looking items count as different.
	/// </summary>
	public static bool CompareItemAndNeoShopData( Item it, NeoShopData sd )
	{
		return it == sd.MyItem;
	}
    #endregion

    /// <summary>
    /// Sorts in descending order. When either side has a premium cost above 0, premium costs are
    /// compared; otherwise credit costs are compared. Example: premium 10 against premium 0 with
    /// cost 900 returns 1 for the second, so premium items come first. Credit costs 900 and 500
    /// return -1, so 900 comes first.
    /// </summary>
    private class sortWeaponsHelper : IComparer
    {
        public sortWeaponsHelper() { }

        int IComparer.Compare(object a, object b)
        {
            Weapon A = (Weapon)a;
            Weapon B = (Weapon)b;
            if (A.mPremiumCost > 0 || B.mPremiumCost > 0)
            {
                if (A.mPremiumCost == B.mPremiumCost)
                    return 0;
                else if (A.mPremiumCost > B.mPremiumCost)
                    return -1;
                else if (A.mPremiumCost < B.mPremiumCost)
                    return 1;
            }
            else
            {
                if (A.mCost == B.mCost)
                    return 0;
                else if (A.mCost > B.mCost)
                    return -1;
                else if (A.mCost < B.mCost)
                    return 1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Same ordering as the weapon comparer, applied to Equipment.
    /// </summary>
    private class sortArmorsHelper : IComparer
    {
        public sortArmorsHelper() { }

        int IComparer.Compare(object a, object b)
        {
            Equipment A = (Equipment)a;
            Equipment B = (Equipment)b;
            if (A.mPremiumCost > 0 || B.mPremiumCost > 0)
            {
                if (A.mPremiumCost == B.mPremiumCost)
                    return 0;
                else if (A.mPremiumCost > B.mPremiumCost)
                    return -1;
                else if (A.mPremiumCost < B.mPremiumCost)
                    return 1;
            }
            else
            {
                if (A.mCost == B.mCost)
                    return 0;
                else if (A.mCost > B.mCost)
                    return -1;
                else if (A.mCost < B.mCost)
                    return 1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Same ordering again, applied to any Item.
    /// </summary>
    private class sortItemsHelper : IComparer
    {
        public sortItemsHelper() { }

        int IComparer.Compare(object a, object b)
        {
            Item A = (Item)a;
            Item B = (Item)b;
            if (A.mPremiumCost > 0 || B.mPremiumCost > 0)
            {
                if (A.mPremiumCost == B.mPremiumCost)
                    return 0;
                else if (A.mPremiumCost > B.mPremiumCost)
                    return -1;
                else if (A.mPremiumCost < B.mPremiumCost)
                    return 1;
            }
            else
            {
                if (A.mCost == B.mCost)
                    return 0;
                else if (A.mCost > B.mCost)
                    return -1;
                else if (A.mCost < B.mCost)
                    return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Copies the input into an ArrayList, sorts that with the cost comparer, and copies the result
    /// into a new typed array, so the caller's array keeps its order. ArrayList.Sort is not stable,
    /// so items with equal costs can come back in any order.
    /// </summary>
    public static Weapon[] SortWeapons(Weapon[] toSort)
    {
        ArrayList arrayToSort = new ArrayList(toSort);
        arrayToSort.Sort(sortWeapons());
        object[] objArray = arrayToSort.ToArray();
        Weapon[] weapons = new Weapon[objArray.Length];
        for (int i = 0; i < objArray.Length; i++)
        {
            weapons[i] = (Weapon)objArray[i];
        }
        return weapons;
    }

    /// <summary>
    /// Same copy, sort and copy-back as SortWeapons, for Equipment.
    /// </summary>
    public static Equipment[] SortArmors(Equipment[] toSort)
    {
        ArrayList arrayToSort = new ArrayList(toSort);
        arrayToSort.Sort(sortArmors());
        object[] objArray = arrayToSort.ToArray();
        Equipment[] armors = new Equipment[objArray.Length];
        for (int i = 0; i < objArray.Length; i++)
        {
            armors[i] = (Equipment)objArray[i];
        }
        return armors;
    }

    /// <summary>
    /// Same copy, sort and copy-back as SortWeapons, for Item.
    /// </summary>
    public static Item[] SortItems(Item[] toSort)
    {
        ArrayList arrayToSort = new ArrayList(toSort);
        arrayToSort.Sort(sortItems());
        object[] objArray = arrayToSort.ToArray();
        Item[] items = new Item[objArray.Length];
        for (int i = 0; i < objArray.Length; i++)
        {
            items[i] = (Item)objArray[i];
        }
        return items;
    }

    /// <summary>
    /// Each call returns a new comparer instance; the comparers hold no state.
    /// </summary>
    public static IComparer sortWeapons()
    {
        return new sortWeaponsHelper();
    }
    public static IComparer sortArmors()
    {
        return new sortArmorsHelper();
    }
    public static IComparer sortItems()
    {
        return new sortItemsHelper();
    }

    /// <summary>
    /// GetComponentsInChildren includes the object's own Transform but, with the default arguments,
    /// skips inactive children, whose layer stays as it was. The root's layer is then assigned
    /// directly as well.
    /// </summary>
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        Transform[] children = go.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.layer = layer;
        }
        go.layer = layer;
    }
}
