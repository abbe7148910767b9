/*
 * Backs one row of the shop list. One of five NeoShopDataInit overloads fills the row from a
 * weapon, an equipment piece, a booster, a money pack or an upgrade: it copies names, stats and
 * price into the row's ListItemTemplateHelp widgets and puts the row's radio button into the
 * shop's radio group. Initiate then spawns and places a 3D preview and a logo. A tap selects the
 * row and passes it to its NeoShopBase, which can call Buy, Equip, Trash, or SelectUpdate to spin
 * the preview. DetermineAvailability and RefreshAppearance turn balances, ownership and the
 * equipped set into the row's toggle state and price colour.
 */
using System;
using UnityEngine;

/// <summary>
/// RefreshAppearance gets the row helper with GetComponent on this GameObject, so a
/// ListItemTemplateHelp must sit on the same object. Every member that touches mRadio, mShop or
/// mItemDisplayParent needs one of the Init overloads to have run first.
/// </summary>
public class NeoShopData : MonoBehaviour
{
    /// <summary>
    /// Ranked from least to most usable. DetermineAvailability lets later checks overwrite earlier
    /// ones, so a stronger state wins. For example, an owned item that is also worn ends as
    /// EQUIPPED.
    /// </summary>
    public enum NeoAvail : int
    {
        UNAVAILABLE     = 0,
        AVAILABLE       = 1,
        OWNED           = 2,
        EQUIPPED        = 3,
    }

    /// <summary>
    /// WEAPON, ARMOR and MODULE rows carry an Item. CONSUMABLE, MONEY and UPGRADE rows keep mItem
    /// null and use mBoostType, mMoneyIAP or mUpgrade instead.
    /// </summary>
    public enum NeoType : int
    {
        WEAPON          = 0,
        ARMOR           = 1,
        CONSUMABLE      = 2,
        MODULE          = 3,
        SPAKK           = 4,
        MONEY           = 5,
        UPGRADE         = 6,
    }

    /// <summary>
    /// Picks which stat SetDescriptionStatArrow compares against the player's current gear.
    /// </summary>
    public enum StatArrowStatType : int
    {
        POWER   = 0,
        HEALTH  = 1,
        SPEED   = 2,
        JUMP    = 3,
    }

    /// <summary>
    /// The shop that receives this row in Select and is refilled after an upgrade purchase.
    /// </summary>
    private NeoShopBase mShop = null;
    /// <summary>
    /// Row toggle whose state strings ("Un", "Av", "Ow", "Eq") RefreshAppearance sets. It stays
    /// null until an Init runs, so RefreshAppearance does nothing before then.
    /// </summary>
    private UIStateToggleBtn mButton = null;
    [HideInInspector]
    public UIRadioBtn mRadio = null;

    /// <summary>
    /// Null for boosters, money packs and upgrades. Buy, Equip, Trash and DetermineAvailability
    /// branch on this. After a purchase outside the store list, Buy replaces it with the item that
    /// GUIAccess returns.
    /// </summary>
    private Item mItem = null;
    [HideInInspector]
    public BoostType mBoostType;
    [HideInInspector]
    public MoneyIAP mMoneyIAP = null;
    [HideInInspector]
    public UpgradeSomething mUpgrade = null;

    /// <summary>
    /// The spawned 3D preview. Initiate reparents it under the row's "PT" child, and rotation is
    /// applied to that parent rather than to this object.
    /// </summary>
    private GameObject mItemDisplay = null;
    private GameObject mLogo = null;
    /// <summary>
    /// Cached transform of mItemDisplay, set in Initiate.
    /// </summary>
    private Transform mDisplayTrans = null;
    /// <summary>
    /// The "PT" marker that holds the preview. Select spinning and Deselect resetting both act on
    /// its local rotation.
    /// </summary>
    private Transform mItemDisplayParent = null;
    /// <summary>
    /// Local rotation of the preview parent, captured at the end of Initiate so Deselect can
    /// restore it after spinning.
    /// </summary>
    private Quaternion mStartRot = Quaternion.identity;

    /// <summary>
    /// First instance to run Awake. The static getters and the booster Init read their prefabs and
    /// strings from it, so every row uses that one instance's inspector values.
    /// </summary>
    private static NeoShopData Local = null;
	/// <summary>
	/// Preview prefab the booster Init spawns for an experience booster. The three groups below
	/// pair credit, jetpack and game boosters the same way.
	/// </summary>
	public GameObject ExpBoosterShop = null;
    public GameObject ExpBoosterDisplayPort = null;
    public string ExpBoosterManufacturer = null;

	public GameObject CreditsBoosterShop = null;
    public GameObject CreditsBoosterDisplayPort = null;
    public string CreditsBoosterManufacturer = null;

	public GameObject JetpackBoosterShop = null;
    public GameObject JetpackBoosterDisplayPort = null;
    public string JetpackBoosterManufacturer = null;

	public GameObject GameBoosterShop = null;
    public GameObject GameBoosterDisplayPort = null;
    public string GameBoosterManufacturer = null;

	/// <summary>
	/// True when the booster row lists boosters the player holds. It then shows the count and OWNED
	/// or NOT OWNED in place of a price, and availability depends on the held count.
	/// </summary>
	[HideInInspector]
	public bool inventory = false;
	

    /// <summary>
    /// Name comes from the source object, and ShopName is the display text. Buy matches achievement
    /// substrings against ShopName, and Initiate passes it to the logo display.
    /// </summary>
    public string Name { get; private set; }
    public string ShopName { get; private set; }
    /// <summary>
    /// Text lines for the description panel. Armor builds prefixed strings such as "Health: +5",
    /// while modules keep only the first four characters of the scaled value.
    /// </summary>
    public string StatsPower { get; private set; }
    public string StatsHealth { get; private set; }
    public string StatsSpeed { get; private set; }
    public string StatsJump { get; private set; }
    /// <summary>
    /// Per-stat comparison arrows, recomputed by each Init and by RefreshAppearance through
    /// SetDescriptionStatArrow.
    /// </summary>
    public StatArrowType StatArrowPower { get; private set; }
    public StatArrowType StatArrowHealth { get; private set; }
    public StatArrowType StatArrowSpeed { get; private set; }
    public StatArrowType StatArrowJump { get; private set; }
    public int Power { get; private set; }
    public float Health { get; private set; }
    public float Speed { get; private set; }
    public float Jump { get; private set; }
    public string Description { get; private set; }
    public NeoType Type { get; private set; }
    public Item MyItem { get { return (mItem); } set { mItem = value; } }

    /// <summary>
    /// Only the first instance to wake becomes Local. Later instances leave it unchanged, so one
    /// scene-wide source of booster prefabs exists.
    /// </summary>
    private void Awake()
    {
        if (Local == null)
        {
            Local = this;
        }
    }

    /// <summary>
    /// Static accessors for Local's booster display ports and manufacturer strings. Each one
    /// dereferences Local and throws NullReferenceException if no instance has run Awake yet.
    /// </summary>
    public static GameObject ExpBoosterDP()
    {
        return Local.ExpBoosterDisplayPort;
    }

    public static string ExpBoosterMF()
    {
        return Local.ExpBoosterManufacturer;
    }
    public static GameObject CreditsBoosterDP()
    {
        return Local.CreditsBoosterDisplayPort;
    }

    public static string CreditsBoosterMF()
    {
        return Local.CreditsBoosterManufacturer;
    }
    public static GameObject JetpackBoosterDP()
    {
        return Local.JetpackBoosterDisplayPort;
    }

    public static string JetpackBoosterMF()
    {
        return Local.JetpackBoosterManufacturer;
    }
    public static GameObject GameBoosterDP()
    {
        return Local.GameBoosterDisplayPort;
    }

    public static string GameBoosterMF()
    {
        return Local.GameBoosterManufacturer;
    }
    //SET PRICE COLOR
    public void SetPriceColor(Item mItem, ListItemTemplateHelp helper)
    {
        // The parameter shadows the mItem field, so the colour follows the item passed in. A
        // premium price is coloured against PremiumCash, otherwise the credit price against
        // SpaceDollars. For example, a cost of 300 with 250 in hand shows InAffordableColor.
        if (mItem.mPremiumCost > 0)
        {
            helper.PRICE.Color = (mItem.mPremiumCost > GUIAccess.PremiumCash) ? helper.InAffordableColor : helper.SpaceBucksColor;
        }
        else
        {
            helper.PRICE.Color = (mItem.mCost > GUIAccess.SpaceDollars) ? helper.InAffordableColor : helper.CreditColor;
        }
    }

    //SET ITEM STAT ARROW
    public void SetItemStatArrow(ListItemTemplateHelp helper)
    {

        // Compares this row's Power with the power of what the player wears now: the current
        // weapon for weapon rows, otherwise the current equipment. Power 12 against an equipped 10
        // gives UP, 10 gives SAME and 14 gives DOWN.
        StatArrowType stat;
        int PGrab = 0;
        if (Type == NeoType.WEAPON)
        {
            PGrab = GUIAccess.GetWeapon().mPowerLevel;
        }
        else
        {
            PGrab = GUIAccess.GetEquipment().mPowerLevel;
        }
        if (Power > PGrab)
        {
             stat = StatArrowType.UP;

        }
        else if (Power < PGrab)
        {
             stat = StatArrowType.DOWN;
        }
        else
        {
             stat = StatArrowType.SAME;
        }
        // The comparison above still runs for these types, but the arrow is forced to DISABLED
        // because they have no power to compare.
        if (Type == NeoType.CONSUMABLE|| Type == NeoType.MONEY || Type == NeoType.UPGRADE)
            stat = StatArrowType.DISABLED;
        helper.StatArrow.ChooseArrow(stat);
    }

    //SET DESCRIPTION STAT ARROW
    public StatArrowType SetDescriptionStatArrow(NeoType itemType, StatArrowStatType arrowType)
    {
        // DISABLED is the fallback for unhandled stats. The early return also yields DISABLED when
        // itemType is CONSUMABLE or MONEY, or when this row's own Type is UPGRADE.
        StatArrowType stat = StatArrowType.DISABLED;

        if (itemType == NeoType.CONSUMABLE || itemType == NeoType.MONEY || Type == NeoType.UPGRADE)
            return (stat);

        switch (arrowType)
        {
        case StatArrowStatType.POWER:
            // Power is compared against the current weapon for weapons and against the current
            // equipment for anything else, the same way as SetItemStatArrow.
            int PGrab = 0;
            if (itemType == NeoType.WEAPON)
            {
                PGrab = GUIAccess.GetWeapon().mPowerLevel;
            }
            else
            {
                PGrab = GUIAccess.GetEquipment().mPowerLevel;
            }
            if (Power > PGrab)
            {
                stat = StatArrowType.UP;

            }
            else if (Power < PGrab)
            {
                stat = StatArrowType.DOWN;
            }
            else
            {
                stat = StatArrowType.SAME;
            }
            break;
        case StatArrowStatType.HEALTH:
            // Health, speed and jump exist only on equipment, so weapon rows get DISABLED. Other
            // rows compare their shop value with the equipped piece's matching mShop value,
            // exactly equal values giving SAME.
            if (itemType == NeoType.WEAPON)
            {
                stat = StatArrowType.DISABLED;
            }
            else
            {
                float HEALTHGrab = GUIAccess.GetEquipment().mShopHealth;
                if (Health > HEALTHGrab)
                {
                    stat = StatArrowType.UP;

                }
                else if (Health < HEALTHGrab)
                {
                    stat = StatArrowType.DOWN;
                }
                else
                {
                    stat = StatArrowType.SAME;
                }
            }
            break;
        case StatArrowStatType.SPEED:
            if (itemType == NeoType.WEAPON)
            {
                stat = StatArrowType.DISABLED;
            }
            else
            {
                float SPEEDgrab = GUIAccess.GetEquipment().mShopSpeed;
                if (Speed > SPEEDgrab)
                {
                    stat = StatArrowType.UP;

                }
                else if (Speed < SPEEDgrab)
                {
                    stat = StatArrowType.DOWN;
                }
                else
                {
                    stat = StatArrowType.SAME;
                }
            }
            break;
        case StatArrowStatType.JUMP:
            if (itemType == NeoType.WEAPON)
            {
                stat = StatArrowType.DISABLED;
            }
            else
            {
                float JUMPgrab = GUIAccess.GetEquipment().mShopJump;
                if (Jump > JUMPgrab)
                {
                    stat = StatArrowType.UP;

                }
                else if (Jump < JUMPgrab)
                {
                    stat = StatArrowType.DOWN;
                }
                else
                {
                    stat = StatArrowType.SAME;
                }
            }
            break;
        default:    break;
        }
        return (stat);
    }

    /// <summary>
    /// Weapon rows set Type before SetItemStatArrow so the power arrow compares against the current
    /// weapon. The price label shows mPremiumCost when it is above zero and mCost otherwise.
    /// Currency.Choose receives true when the item has no premium cost.
    /// </summary>
    public void NeoShopDataInit(Weapon weapon, Transform parent, ListItemTemplateHelp helper, NeoShopBase shop)
    {
        mItem = weapon;

        mButton = helper.StateToggle;
        mRadio = helper.RadioButton;
        // Grouping by the shop's radio group ID with useParentForGrouping off makes the rows share
        // one group by ID. Selecting one row then clears the others even when they have different
        // parents.
        mRadio.SetGroup(shop.mRadioGroupID);
        mRadio.useParentForGrouping = false;
        mRadio.SetInputDelegate(SelectDelegate);
        mShop = shop;

        Name = weapon.name;
        ShopName = weapon.mShopName;
        Power = weapon.mPowerLevel;
        StatsPower = "Power: " + Power.ToString();
        Description = weapon.mDescription;
        Type = NeoType.WEAPON;

        helper.NAME.Text = ShopName;
        helper.POWER.Text = StatsPower;
        helper.PRICE.Text = ((mItem.mPremiumCost > 0) ? mItem.mPremiumCost.ToString() : mItem.mCost.ToString());
        helper.Currency.Choose(mItem.mPremiumCost < 1);
        SetPriceColor(mItem, helper);
        SetItemStatArrow(helper);

        StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
        StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
        StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
        StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);


			// Weapons without a graphics prefab spawn no preview here, and Initiate creates an
			// empty placeholder so the placement code still has a transform.
			if (weapon.mWeaponGFX != null)
			{
				// SetGFX receives the shop name and returns the GameObject that becomes the
				// preview. It is scaled by 9.5, tilted -90 on x, and moved to the EZGUIText layer
				// so the GUI camera renders it.
				mItemDisplay = (Instantiate(weapon.mWeaponGFX) as WeaponGFX).SetGFX(ShopName);
				mItemDisplay.transform.localScale = Vector3.one * 9.5f;
				mItemDisplay.transform.rotation = Quaternion.Euler(-90, 0, 0);
				NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
			}

        Initiate(parent);
    }

    /// <summary>
    /// The mModule flag decides whether the row is ARMOR or MODULE, and the two branches format the
    /// stat strings differently.
    /// </summary>
    public void NeoShopDataInit(Equipment equip, Transform parent, ListItemTemplateHelp helper, NeoShopBase shop)
    {
        mItem = equip;

        mButton = helper.StateToggle;
        mRadio = helper.RadioButton;
        mRadio.SetGroup(shop.mRadioGroupID);
        mRadio.useParentForGrouping = false;
        mRadio.SetInputDelegate(SelectDelegate);
        mShop = shop;

        Name = equip.name;
        Power = equip.mPowerLevel;
        Health = equip.mShopHealth;
        Speed = equip.mShopSpeed;
        Jump = equip.mShopJump;

        StatsPower = "Power: " + Power.ToString();
        ShopName = equip.mShopName;
        Description = equip.mDescription;

        helper.NAME.Text = ShopName;
        helper.POWER.Text = StatsPower;
        helper.PRICE.Text = ((mItem.mPremiumCost > 0) ? mItem.mPremiumCost.ToString() : mItem.mCost.ToString());
        helper.Currency.Choose(mItem.mPremiumCost < 1);
        SetPriceColor(mItem, helper);
        SetItemStatArrow(helper);

        if (equip.mModule == false)
        {
            Type = NeoType.ARMOR;
            StatsPower = StatsPower;
            // Armor shows the absolute shop stats with a leading "+", for example "Speed: +2".
            StatsHealth = "Health: +" + Health.ToString();
            StatsSpeed = "Speed: +" + Speed.ToString();
            StatsJump = "Jump: +" + Jump.ToString();
            mItemDisplay = Instantiate(NeoShopController.ArmorDisplay) as GameObject;
            mItemDisplay.renderer.material = equip.mArmorMaterial;
            mItemDisplay.transform.localScale = Vector3.one * 9.5f;
            mItemDisplay.transform.localRotation = Quaternion.Euler(new Vector3(-10, 270, 270));
            NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
            StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
            StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
            StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
            StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);
        }
        else if (equip.mModule == true)
        {
            Type = NeoType.MODULE;
            // Module stats are fractions scaled by 100. Clamp(4, 0, length) limits the Substring
            // to the first four characters, or the whole string when it is shorter. For example,
            // "33.333" becomes "33.3" and "5" stays "5".
            StatsHealth = (equip.mHP * 100).ToString().Substring(0, Mathf.Clamp(4, 0, (equip.mHP * 100).ToString().Length));
            StatsSpeed = (equip.mSpeed * 100).ToString().Substring(0, Mathf.Clamp(4, 0, (equip.mSpeed * 100).ToString().Length));
            StatsJump = (equip.mIncreaseJumpStrength * 100).ToString().Substring(0, Mathf.Clamp(4, 0, (equip.mIncreaseJumpStrength * 100).ToString().Length));
            mItemDisplay = Instantiate(NeoShopController.ArmorDisplay) as GameObject;
            mItemDisplay.renderer.material = equip.mArmorMaterial;
            mItemDisplay.transform.localRotation = Quaternion.Euler(new Vector3(-10, 270, 270));
            NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
        }

        Initiate(parent);
    }

    /// <summary>
    /// Builds a booster row. The owned flag switches between an inventory view and a buy view,
    /// except for the game booster, which always shows the buy view. Type is set to CONSUMABLE only
    /// after the switch, so every arrow comes out DISABLED.
    /// </summary>
    public void NeoShopDataInit(BoostType type, Transform parent, ListItemTemplateHelp helper, NeoShopBase shop, bool owned)
    {
		
		inventory = owned;
		mBoostType = type;
        mItem = null;

        mButton = helper.StateToggle;
        mRadio = helper.RadioButton;
        mRadio.SetGroup(shop.mRadioGroupID);
        mRadio.useParentForGrouping = false;
        mRadio.SetInputDelegate(SelectDelegate);
        mShop = shop;


        switch (type)
        {
            case BoostType.Credit:
			
				Name = "Credit booster";
                // In inventory view the name carries the held count and the price label reads
                // OWNED when that count is above zero, otherwise NOT OWNED. In buy view the price
                // is BoostManager's cost for that booster.
                ShopName =  owned ? "Credit Booster (x" + BoostManager.GetAmount(BoostType.Credit).ToString() + ")" : "Credit booster\n(x10)";
                Power = 0;
			    Description = BoostManager.GetDescription(BoostType.Credit);
                helper.PRICE.Text = owned ? BoostManager.GetAmount(BoostType.Credit) > 0 ? "OWNED" : "NOT OWNED" : BoostManager.CreditCost().ToString();
                // Passing false matches the premium-currency choice used for items with a premium
                // cost, consistent with boosters being charged from PremiumCash in Buy.
                helper.Currency.Choose(false);
                // The preview prefab comes from Local's inspector fields, not this instance's, so
                // only the first woken instance's settings matter.
                mItemDisplay = Instantiate(Local.CreditsBoosterShop) as GameObject;
                NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
                break;
            case BoostType.Exp:
				Name = "Experience booster";
                ShopName = owned ? "Exp Booster (x" + BoostManager.GetAmount(BoostType.Exp).ToString() + ")" : "Experience booster\n(x10)";
                Power = 0;
				Description = BoostManager.GetDescription(BoostType.Exp);
                helper.PRICE.Text = owned ? BoostManager.GetAmount(BoostType.Exp) > 0 ? "OWNED" : "NOT OWNED" : BoostManager.ExpCost().ToString();
                helper.Currency.Choose(false);
                mItemDisplay = Instantiate(Local.ExpBoosterShop) as GameObject;
                NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
                break;
            case BoostType.Jetpack:
				Name = "Jetpack Booster";
                ShopName = owned ? "Jetpack Booster (x" + BoostManager.GetAmount(BoostType.Jetpack).ToString() + ")" : "Jetpack Booster\n(x10)";
                Power = 0;
				Description = BoostManager.GetDescription(BoostType.Jetpack);
                helper.PRICE.Text = owned ? BoostManager.GetAmount(BoostType.Jetpack) > 0 ? "OWNED" : "NOT OWNED" : BoostManager.JetpackCost().ToString();
                helper.Currency.Choose(false);
                mItemDisplay = Instantiate(Local.JetpackBoosterShop) as GameObject;
                NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
                break;
            case BoostType.Game:
				Name = "Game booster";
                ShopName = "Game booster\n(x15x2)";
                Power = 0;
				Description = BoostManager.GetDescription(BoostType.Game);
                helper.PRICE.Text = BoostManager.GameCost().ToString();
                helper.Currency.Choose(false);
                mItemDisplay = Instantiate(Local.GameBoosterShop) as GameObject;
                NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));
                break;
        }

        Type = NeoType.CONSUMABLE;
        StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
        StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
        StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
        StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);
        helper.NAME.Text = ShopName;
        helper.POWER.Text = string.Empty;

        Initiate(parent);
    }

    /// <summary>
    /// Money packs show no price or currency icon because payment goes through the platform store
    /// in Buy. Their arrows are all DISABLED and DetermineAvailability always reports them as
    /// AVAILABLE.
    /// </summary>
    public void NeoShopDataInit(MoneyIAP moneyIAP, Transform parent, ListItemTemplateHelp helper, NeoShopBase shop)
    {
        Type = NeoType.MONEY;
        mMoneyIAP = moneyIAP;
        mItem = null;

        mButton = helper.StateToggle;
        mRadio = helper.RadioButton;
        mRadio.SetGroup(shop.mRadioGroupID);
        mRadio.useParentForGrouping = false;
        mRadio.SetInputDelegate(SelectDelegate);
        mShop = shop;

        Name = mMoneyIAP.Name;
        ShopName = mMoneyIAP.Name;
        Power = 0;
        Description = mMoneyIAP.Description;
        helper.PRICE.Text = string.Empty;
        helper.Currency.ChooseNone();

        mItemDisplay = Instantiate(mMoneyIAP.DisplayItemShop ) as GameObject;
        NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));


        StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
        StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
        StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
        StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);

        helper.NAME.Text = ShopName;
        helper.POWER.Text = string.Empty;

        Initiate(parent);
    }

    /// <summary>
    /// The owned flag only picks which name and description set to show. Ownership for availability
    /// is read back from PlayerPrefs in DetermineAvailability.
    /// </summary>
    public void NeoShopDataInit(UpgradeSomething upgrade, Transform parent, ListItemTemplateHelp helper, NeoShopBase shop, bool owned)
    {
        Type = NeoType.UPGRADE;
        mUpgrade = upgrade;
        mItem = null;
        mButton = helper.StateToggle;
        mRadio = helper.RadioButton;
        mRadio.SetGroup(shop.mRadioGroupID);
        mRadio.useParentForGrouping = false;
        mRadio.SetInputDelegate(SelectDelegate);
        mShop = shop;

        if (owned)
        {
            Name = mUpgrade.OwnedName;
            ShopName = mUpgrade.ShopOwnedName;
            Description = mUpgrade.OwnedDescription;
        }
        else
        {
            Name = mUpgrade.Name;
            ShopName = mUpgrade.ShopName;
            Description = mUpgrade.Description;
        }
        Power = 0;
        

        // An upgrade is priced in one currency only: Spacebucks when above zero, otherwise
        // Credits. Buy deducts from the same currency with the same test.
        if (mUpgrade.Spacebucks > 0)
        {
            helper.PRICE.Text = mUpgrade.Spacebucks.ToString();
            helper.Currency.Choose(false);
        }
        else
        {
            helper.PRICE.Text = mUpgrade.Credits.ToString();
            helper.Currency.Choose(true);
        }

        mItemDisplay = Instantiate(mUpgrade.UpgradeShop) as GameObject;
        NeoShopController.SetLayerRecursively(mItemDisplay, LayerMask.NameToLayer("EZGUIText"));

        StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
        StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
        StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
        StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);

        helper.NAME.Text = ShopName;
        helper.POWER.Text = string.Empty;

        Initiate(parent);
    }

    /// <summary>
    /// Spawns the logo under the row at the "MT" marker and places the preview at the "PT" marker,
    /// then records the parent's rotation and resets it through Deselect. Without a "PT" child,
    /// mItemDisplayParent stays null.
    /// </summary>
    private void Initiate(Transform parent)
    {
        mLogo = (Instantiate(NeoShopController.ManufacturerDisplay) as StoreManufacturerDisplay).SetManufacturer(ShopName);

        Transform logo = mLogo.transform;
        logo.transform.parent = parent;
        Transform markerTransform = parent.FindChild("MT");
        if (markerTransform != null)
        {
            logo.transform.localPosition = markerTransform.localPosition;
        }
        else
        {
            logo.transform.localPosition = Vector3.zero;
        }
        logo.transform.localRotation = Quaternion.identity;
        // The logo is turned 90 degrees about x and 180 about y, so it faces the GUI camera like
        // the other widgets, and it is scaled by 2.3.
        Vector3 deffoRot = Vector3.right * 90;
        deffoRot += Vector3.up * 180;
        logo.localRotation = Quaternion.Euler(deffoRot);
        logo.localScale = new Vector3(2.3f, 2.3f, 2.3f);
        logo.gameObject.layer = LayerMask.NameToLayer("EZGUIText");

        // A missing preview, such as a weapon without graphics, gets an empty object so the
        // placement steps below always have a transform.
        if (mItemDisplay == null)
        {
            mItemDisplay = Instantiate(new GameObject()) as GameObject;
        }
        mDisplayTrans = mItemDisplay.transform;
        mDisplayTrans.localRotation = mDisplayTrans.rotation;
        Transform partTransform = parent.FindChild("PT");
        if (partTransform != null)
        {
            // Setting Transform.parent keeps the world pose. The parent's rotation is saved and
            // zeroed so the preview is attached to an unrotated parent, then restored so the
            // preview turns with it. The weapon also sits one unit along x from the marker.
            if (Type == NeoType.WEAPON)
            {
                mDisplayTrans.localPosition = partTransform.localPosition + new Vector3(1, 0, 0);
                mItemDisplayParent = partTransform;

                Vector3 euler = mItemDisplayParent.localRotation.eulerAngles;
                mItemDisplayParent.localRotation = Quaternion.identity;

                mDisplayTrans.parent = mItemDisplayParent;

                mItemDisplayParent.localRotation = Quaternion.Euler(euler);
            }
            else if (Type == NeoType.ARMOR)
            {
                mDisplayTrans.localPosition = partTransform.localPosition;
                mItemDisplayParent = partTransform;

                // Armor leaves the parent unrotated and fixes the preview's world rotation at 196
                // degrees about y after attaching.
                mItemDisplayParent.localRotation = Quaternion.identity;

                mDisplayTrans.parent = mItemDisplayParent;
                mDisplayTrans.rotation = Quaternion.Euler(new Vector3(0,196 ,0));
            }
            else
            {
                mDisplayTrans.localPosition = partTransform.localPosition;
                mItemDisplayParent = partTransform;

                mItemDisplayParent.localRotation = Quaternion.identity;

                mDisplayTrans.parent = mItemDisplayParent;
            }
        }
        else
        {
            mDisplayTrans.localPosition = Vector3.zero;
        }

        // Captured after the rotation adjustments, so Deselect returns the parent to exactly this
        // pose.
        mStartRot = mItemDisplayParent.localRotation;

        Deselect();
    }

    /// <summary>
    /// Reading renderer.material gives each renderer its own material instance, so the shader and
    /// "_MaskTex" change affects only this row's preview and logo.
    /// </summary>
    public void SetScreenMaskShad(Shader shad, Texture2D mask)
    {
        mItemDisplay.renderer.material.shader = shad;
        mItemDisplay.renderer.material.SetTexture("_MaskTex", mask);

        mLogo.renderer.material.shader = shad;
        mLogo.renderer.material.SetTexture("_MaskTex", mask);
    }

    public void SelectDelegate(ref POINTER_INFO ptr)
    {
        // Only taps select the row, and other pointer events on the radio button are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Select();
        }
    }

    public void Select()
    {
        // Turning the radio on clears the other rows in the same group, and the shop is then told
        // which row is current.
        mRadio.Value = true;

        mShop.SetSelected(this);
    }

    public void Deselect()
    {
        // Resets the spin that SelectUpdate added, using the rotation saved in Initiate.
        mItemDisplayParent.localRotation = mStartRot;
    }

    public void SelectUpdate()
    {
        // Adds rotation speed times frame time to the parent's Euler angles on each call. At a
        // speed of (0, 90, 0) and 60 frames per second, that adds 1.5 degrees about y per frame.
        mItemDisplayParent.localRotation = Quaternion.Euler(mItemDisplayParent.localRotation.eulerAngles + NeoShopController.ItemDisplayRotationSpeed * Time.deltaTime);
    }
		
    /// <summary>
    /// Only the first matching substring in the lowercased name counts. Each purchase increments a
    /// per-name PlayerPrefs counter, and the achievement is reported on the second purchase and
    /// again on every later one. Names matching none of the five substrings change nothing.
    /// </summary>
    private void ValuedCustomerChievments(string sname)
    {
        String lowerName = sname.ToLower();
        if (lowerName.Contains("drauger"))
        {
            int achievementDrauger = 0;
            achievementDrauger = PlayerPrefs.GetInt("AmountOfDraugerPurchased", 0);
            achievementDrauger += 1;
            if (achievementDrauger >= 2)
            {
                AchievementSystem.ReportTrigger(Achievements.DraugerValuedCostumer);
            }
            PlayerPrefs.SetInt("AmountOfDraugerPurchased", achievementDrauger);
        }
        else if (lowerName.Contains("rengric"))
        {
            int achievementRengric = 0;
            achievementRengric = PlayerPrefs.GetInt("AmountOfRengricPurchased", 0);
            achievementRengric += 1;
            if (achievementRengric >= 2)
            {
                AchievementSystem.ReportTrigger(Achievements.RengricValuedCostumer);
            }
            PlayerPrefs.SetInt("AmountOfRengricPurchased", achievementRengric);
        }
        else if (lowerName.Contains("maqwuian"))
        {
            int achievementMaq = 0;
            achievementMaq = PlayerPrefs.GetInt("AmountOfMaqwuianPurchased", 0);
            achievementMaq += 1;
            if (achievementMaq >= 2)
            {
                AchievementSystem.ReportTrigger(Achievements.MaqwuianValuedCostumer);
            }
            PlayerPrefs.SetInt("AmountOfMaqwuianPurchased", achievementMaq);
        }
        else if (lowerName.Contains("orbus"))
        {

            int achievementOrb = 0;
            achievementOrb = PlayerPrefs.GetInt("AmountOfOrbusPurchased", 0);
            achievementOrb += 1;
            if (achievementOrb >= 2)
            {
                AchievementSystem.ReportTrigger(Achievements.OrbusValuedCostumer);
            }
            PlayerPrefs.SetInt("AmountOfOrbusPurchased", achievementOrb);
        }
        else if (lowerName.Contains("galagic"))
        {
            int achievementGalagic = 0;
            achievementGalagic = PlayerPrefs.GetInt("AmountOfGalagicPurchased", 0);
            achievementGalagic += 1;
            if (achievementGalagic >= 2)
            {
                AchievementSystem.ReportTrigger(Achievements.GalagicValuedCostumer);
            }
            PlayerPrefs.SetInt("AmountOfGalagicPurchased", achievementGalagic);
        }

    }

    /// <summary>
    /// Buy checks no balance itself, and affordability is computed only in DetermineAvailability.
    /// An item-backed row calls the item's own Buy first, then updates the achievement counters,
    /// then does type-specific accounting.
    /// </summary>
    public void Buy()
    {
        if (mItem != null)
        {
            mItem.Buy();
        }
        ValuedCustomerChievments(ShopName);

        switch (Type)
        {
            case NeoType.WEAPON:

                NeoShopController.sPlayerBoughtWeapon = true;

                // The flag starts true and is cleared if the item matches any entry in store list
                // 0. A true value therefore means the weapon came from outside the store list,
                // which reports the other achievement, registers the weapon through GUIAccess and
                // reports it with mCost instead of mPremiumCost.
                bool wepHasOwned = true;

                Item[] weaponsSoldList = NeoShopController.Wardrobe().mStoreList[0].mEquipments;

                for (int i = 0; i < weaponsSoldList.Length; i++)
                {
                    if (weaponsSoldList[i] == mItem)
                        wepHasOwned = false;
                }

                if (wepHasOwned)
                {
                    AchievementSystem.ReportTrigger(Achievements.Underground);
                    OpenGraphCentral.BoughtRandomWeaponST(ShopName);
                    mItem = GUIAccess.AddOwnedRandomWeapon((Weapon)mItem);
                }
                else
                {
                    AchievementSystem.ReportTrigger(Achievements.SenseOfClass);
                    OpenGraphCentral.BoughtPremiumWeaponST(ShopName);
                }

                StoreAnalytics.ReportWeaponPurchase((Weapon)mItem, !wepHasOwned, wepHasOwned ? mItem.mCost : mItem.mPremiumCost);


                break;
            case NeoType.ARMOR:

                NeoShopController.sPlayerBoughtArmor = true;

                // Same test as for weapons, using store list 1 for armor.
                bool armHasOwned = true;

                Item[] armorSoldList = NeoShopController.Wardrobe().mStoreList[1].mEquipments;

                for (int i = 0; i < armorSoldList.Length; i++)
                {
                    if (armorSoldList[i] == mItem)
                        armHasOwned = false;
                }

                if (armHasOwned)
                {
                    AchievementSystem.ReportTrigger(Achievements.SecondHand);
                    OpenGraphCentral.BoughtRandomArmorST(ShopName);
                    mItem = GUIAccess.AddOwnedRandomArmor((Equipment)mItem);
                }
                else
                {
                    AchievementSystem.ReportTrigger(Achievements.SenseOfStyle);
                    OpenGraphCentral.BoughtPremiumArmorST(ShopName);
                }

                StoreAnalytics.ReportArmorPurchase((Equipment)mItem, !armHasOwned, armHasOwned ? mItem.mCost : mItem.mPremiumCost);


                break;
            case NeoType.MODULE:
                AchievementSystem.ReportTrigger(Achievements.Augmentation);
                NeoShopController.sPlayerBoughtModule = true;
                break;
            case NeoType.CONSUMABLE:

                // The booster is added before payment, and the cost is cast to int both when
                // syncing the Spacebucks change and when lowering PremiumCash.
                BoostManager.AddBoost(mBoostType);
                MoneySyncer.AddEarnedSpacebucks(-(int)BoostManager.Cost(mBoostType));
                GUIAccess.PremiumCash -= (int)BoostManager.Cost(mBoostType);
                Debug.Log("Bought Booster");
                OpenGraphCentral.BoughtBoosterST(mBoostType);

                switch (mBoostType)
                {
                    case BoostType.Credit:
                        StoreAnalytics.ReportBoosterPurchase("Credit Booster Bundle", (int)BoostManager.CreditCost());
                        break;
                    case BoostType.Exp:
                        StoreAnalytics.ReportBoosterPurchase("Exp Booster Bundle", (int)BoostManager.ExpCost());
                        break;
                    case BoostType.Jetpack:
                        StoreAnalytics.ReportBoosterPurchase("Jetpack Booster Bundle", (int)BoostManager.JetpackCost());
                        break;
                    case BoostType.Game:
                        StoreAnalytics.ReportBoosterPurchase("Game Booster Bundle", (int)BoostManager.GameCost());
                        break;
                }
                break;
            case NeoType.MONEY:
                // The result arrives later in NSD_PurchaseResultHandler. A false return means the
                // handler refused to start, and the player is told another purchase is running.
                if (!MegatroidIAPHandler.PurchaseProduct(mMoneyIAP.AndroidProductID, NSD_PurchaseResultHandler))
                {
                    EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Currently processing another purchase.");
                }

                break;
            case NeoType.UPGRADE:

                // Deducts in the upgrade's single currency, both in the synced totals and the
                // local balance shown by GUIAccess.
                if (mUpgrade.Spacebucks > 0)
                {
                    MoneySyncer.AddEarnedSpacebucks(-mUpgrade.Spacebucks);
                    GUIAccess.PremiumCash -= mUpgrade.Spacebucks;
                }
                else
                {
                    MoneySyncer.AddEarnedCredits(-mUpgrade.Credits);
                    GUIAccess.SpaceDollars -= mUpgrade.Credits;
                }

                // Any value above zero under this key makes DetermineAvailability report the
                // upgrade as OWNED.
                PlayerPrefs.SetInt(mUpgrade.UniqueIDforPlayerPrefs, 7);
                // The INT, FLOAT and STRING flags each write an optional value under its own key,
                // so one upgrade can store several.
                if (mUpgrade.INT)
                {
                    PlayerPrefs.SetInt(mUpgrade.IntPlayPrefID, mUpgrade.intvalue);
                }
                if (mUpgrade.FLOAT)
                {
                    PlayerPrefs.SetFloat(mUpgrade.FloatPlayPrefID, mUpgrade.floatvalue);

                }
                if (mUpgrade.STRING)
                {
                    PlayerPrefs.SetString(mUpgrade.StringPlayPrefID, mUpgrade.stringvalue);
                }
                StoreAnalytics.ReportUpgradePurchase(mUpgrade);
                if (mUpgrade.IntPlayPrefID == "AddedLivesFromUpgrades")
                {
                    OpenGraphCentral.UpgradedLifePodsST();
                }
                NeoShopController.sPlayerBoughtUpgrade = true;
                // Refills the shop's list so the row is rebuilt with its owned name and
                // description.
                NeoShopFiller.FillAsPremiumUpgrade(mShop);
                break;
            default:
                break;
        }
    }

    public void NSD_PurchaseResultHandler(MegatroidIAPHandler.PurchaseResult result)
    {
        switch (result)
        {
            case MegatroidIAPHandler.PurchaseResult.SUCCEEDED:
                // On success the amount is added to one currency, both to the synced totals and to
                // the local balance. For example, an amount of 500 Spacebucks also queues the note
                // "500 Spacebucks added to funds."
                if (mMoneyIAP.Spacebucks)
                {
					FunnelFlagAnalytics.ReportSpacebuckPurchase(mMoneyIAP.amount);
                    MoneySyncer.AddEarnedSpacebucks(mMoneyIAP.amount);
                    GUIAccess.PremiumCash += mMoneyIAP.amount;
                }
                else
                {
					FunnelFlagAnalytics.ReportCreditsPurchase(mMoneyIAP.amount);
                    MoneySyncer.AddEarnedCredits(mMoneyIAP.amount);
                    GUIAccess.SpaceDollars += mMoneyIAP.amount;
                }
            	StoreAnalytics.ReportCurrencyPurchase(mMoneyIAP.Spacebucks, mMoneyIAP.amount);
                EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, mMoneyIAP.amount.ToString() + " " + (mMoneyIAP.Spacebucks ? "Spacebucks" : "Credits") + " added to funds.");
                break;
            case MegatroidIAPHandler.PurchaseResult.CANCELLED:
                EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Purchase cancelled.");
                break;
            case MegatroidIAPHandler.PurchaseResult.FAILED:
                EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Purchase failed.");
                break;
            default:
                break;
           
        }
    }

    /// <summary>
    /// Only item-backed rows can be equipped or trashed. For boosters, money packs and upgrades
    /// these calls do nothing.
    /// </summary>
    public void Equip()
    {
        if (mItem != null)
        {
            EquipPlayer.EquipItem(mItem);
        }
    }

    public void Trash()
    {
        if (mItem != null)
        {
            mItem.Trash();
        }
    }

    public NeoAvail DetermineAvailability()
    {
        NeoAvail ret = NeoAvail.UNAVAILABLE;

        // Item checks run in order and each can overwrite the last: AVAILABLE when the item
        // reports it, OWNED when at least one is owned, and EQUIPPED when it is the wardrobe's
        // current weapon or armor. Module rows never reach EQUIPPED.
        if (mItem != null)
        {
            if (mItem.IsAvailble())
            {
                ret = NeoAvail.AVAILABLE;
            }
            if (mItem.AlreadyOwned() > 0)
            {
                ret = NeoAvail.OWNED;
            }
            switch (Type)
            {
                case NeoType.WEAPON:
                    if (mItem == NeoShopController.Wardrobe().mWeapon)
                    {
                        ret = NeoAvail.EQUIPPED;
                    }
                    break;
                case NeoType.ARMOR:
                    if (mItem == NeoShopController.Wardrobe().mArmor)
                    {
                        ret = NeoAvail.EQUIPPED;
                    }
                    break;
                default:
                    break;
            }
        }
        else if (Type == NeoType.CONSUMABLE)
        {
			// In inventory view, non-game boosters are usable only while the held count is above
			// zero. Otherwise a booster is AVAILABLE when its cost is at most PremiumCash, so a
			// cost of 50 with exactly 50 in hand qualifies.
			if(inventory && mBoostType != BoostType.Game)
			{
				if(BoostManager.GetAmount(mBoostType) > 0)
					ret = NeoAvail.AVAILABLE;
				else
					ret = NeoAvail.UNAVAILABLE;
			}
			else
			{
	            switch (mBoostType)
	            {
	                case BoostType.Credit:
	                    if (BoostManager.CreditCost() <= GUIAccess.PremiumCash)
	                    {
	                        ret = NeoAvail.AVAILABLE;
	                    }
	                    break;
	                case BoostType.Exp:
	                    if (BoostManager.ExpCost() <= GUIAccess.PremiumCash)
	                    {
	                        ret = NeoAvail.AVAILABLE;
	                    }
	                    break;
	                case BoostType.Jetpack:
	                    if (BoostManager.JetpackCost() <= GUIAccess.PremiumCash)
	                    {
	                        ret = NeoAvail.AVAILABLE;
	                    }
	                    break;
	                case BoostType.Game:
	                    if (BoostManager.GameCost() <= GUIAccess.PremiumCash)
	                    {
	                        ret = NeoAvail.AVAILABLE;
	                    }
	                    break;
	            }
			}
        }
        else if (Type == NeoType.MONEY)
        {
            ret = NeoAvail.AVAILABLE;
        }
        else if (Type == NeoType.UPGRADE)
        {
            // A stored marker above zero means owned. Otherwise the price is compared with the
            // balance of its currency using >=, so an exactly equal balance is enough.
            if (PlayerPrefs.GetInt(mUpgrade.UniqueIDforPlayerPrefs, 0) > 0)
            {
                ret = NeoAvail.OWNED;
            }
            else if (mUpgrade.Spacebucks > 0)
            {
                if (GUIAccess.PremiumCash >= mUpgrade.Spacebucks)
                {
                    ret = NeoAvail.AVAILABLE;
                }
            }
            else
            {
                if (GUIAccess.SpaceDollars >= mUpgrade.Credits)
                {
                    ret = NeoAvail.AVAILABLE;
                }
            }
        }

        return (ret);
    }

    /// <summary>
    /// Rebuilds arrows and sets the toggle state and price colour from DetermineAvailability. Item
    /// rows handle all four states, and the premium colour covers items with a premium cost. Other
    /// rows handle only UNAVAILABLE and AVAILABLE, so an OWNED upgrade leaves both as they were.
    /// </summary>
    public void RefreshAppearance()
    {
        if (mButton != null)
        {
            ListItemTemplateHelp helper = this.gameObject.GetComponent<ListItemTemplateHelp>();
            SetItemStatArrow(helper);
            StatArrowPower = SetDescriptionStatArrow(Type, StatArrowStatType.POWER);
            StatArrowHealth = SetDescriptionStatArrow(Type, StatArrowStatType.HEALTH);
            StatArrowSpeed = SetDescriptionStatArrow(Type, StatArrowStatType.SPEED);
            StatArrowJump = SetDescriptionStatArrow(Type, StatArrowStatType.JUMP);

            if (mItem != null)
            {
                switch (DetermineAvailability())
                {
                    case NeoAvail.UNAVAILABLE:
                        mButton.SetToggleState("Un");
                        helper.PRICE.SetColor(helper.InAffordableColor);
                        break;
                    case NeoAvail.AVAILABLE:
                        mButton.SetToggleState("Av");
                        if (mItem.mPremiumCost > 0 || Type == NeoType.CONSUMABLE)
                        {
                            helper.PRICE.SetColor(helper.SpaceBucksColor);
                        }
                        else
                        {
                            helper.PRICE.SetColor(helper.CreditColor);
                        }
                        break;
                    case NeoAvail.OWNED:
                        mButton.SetToggleState("Ow");
                        if (mItem.mPremiumCost > 0 || Type == NeoType.CONSUMABLE)
                        {
                            helper.PRICE.SetColor(helper.SpaceBucksColor);
                        }
                        else
                        {
                            helper.PRICE.SetColor(helper.CreditColor);
                        }
                        break;
                    case NeoAvail.EQUIPPED:
                        mButton.SetToggleState("Eq");
                        if (mItem.mPremiumCost > 0 || Type == NeoType.CONSUMABLE)
                        {
                            helper.PRICE.SetColor(helper.SpaceBucksColor);
                        }
                        else
                        {
                            helper.PRICE.SetColor(helper.CreditColor);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (DetermineAvailability())
                {
                    case NeoAvail.UNAVAILABLE:
                        mButton.SetToggleState("Un");
                        helper.PRICE.SetColor(helper.InAffordableColor);
                        break;
                    case NeoAvail.AVAILABLE:
                        mButton.SetToggleState("Av");
                        helper.PRICE.SetColor(helper.SpaceBucksColor);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes whenever the row is shown again, so balance changes made elsewhere show up. Before
    /// any Init, mButton is null and nothing happens.
    /// </summary>
    private void OnEnable()
    {
        RefreshAppearance();
    }

    /// <summary>
    /// Returns the "PT" parent rather than the spawned preview, because that parent is the object
    /// that SelectUpdate and Deselect rotate.
    /// </summary>
    public GameObject GetItemDisplay()
    {
        return (mItemDisplayParent.gameObject);
    }

    public Quaternion GetStartRot()
    {
        return (mStartRot);
    }
}
