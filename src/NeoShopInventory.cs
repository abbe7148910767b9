/*
 * Drives one inventory tab of the shop, whose kind is set by mType, by keeping exactly one of
 * three action buttons visible as the player selects items. SetSelected deselects the previous
 * item and marks the new one through NeoShopController while the tab is active. It then shows the
 * primary button for an owned item, the secondary for an equipped one, and the tertiary otherwise;
 * booster and upgrade tabs always show the tertiary. PressPrimaryDel equips an owned selection and
 * redraws every item. RefreshCriteriaMet reads this tab's static purchase flag and RefreshShop
 * clears it, so each purchase causes one refresh.
 */
using System;
using UnityEngine;

/// <summary>
/// controller for the Device Inventory screens
/// </summary>
public class NeoShopInventory : NeoShopBase
{
    /// <summary>
    /// Third action button, alongside the base class's primary and secondary buttons; every toggle
    /// in this class activates exactly one of the three, and only when all three are assigned.
    /// </summary>
    public UIButton mActionButtonTertiary;
    /// <summary>
    /// major perameter, indicates which inventory (Weapon, Armour, Module) this shop is displaying
    /// </summary>
    public enum INV_TYPE
    {
        /// <summary>
        /// The kind chosen here decides which NeoShopController purchase flag is read and cleared,
        /// and BOOSTER and UPGRADE tabs never switch to the primary or secondary button.
        /// </summary>
        WEAPON = 0,
        ARMOR = 1,
        MODULE = 2,
        UPGRADE = 3,
        BOOSTER = 4
    } //inventory types

    /// <summary>
    /// Also decides whether PressPrimaryDel may equip anything and which button SetSelected shows.
    /// </summary>
    public INV_TYPE mType; //indicates which inventory (Weapon, Armour, Module) this shop is displaying

    //------------------------------------
    void Start()
    {
        // The primary delegate is registered only when all three buttons are assigned; the tab
        // then starts with only the tertiary button visible.
        if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
        {
            mActionBtnPrimary.SetInputDelegate(PressPrimaryDel);
            mActionBtnPrimary.gameObject.SetActiveRecursively(false);
            mActionBtnSecondary.gameObject.SetActiveRecursively(false);
            mActionButtonTertiary.gameObject.SetActiveRecursively(true);
        }
    }

    //------------------------------------
    void Update()
    {
        // The selected item gets a per-frame SelectUpdate call only while something is selected.
        if (mSelected != null)
        {
            mSelected.SelectUpdate();
        }
    }

    //------------------------------------
    public override void SetSelected(NeoShopData data)
    {
        
        // The old selection is deselected before it is replaced, so at most one item is in its
        // selected state.
        if (mSelected != null)
        {
            mSelected.Deselect();
        }

        mSelected = data;

        // Marking only happens on an active tab, but the button switching below runs either way,
        // so selecting on a hidden tab still changes its buttons.
        if (this.gameObject.active)
        {
            if (mSelected.Type == NeoShopData.NeoType.UPGRADE)
            {
                NeoShopController.MarkUpgrade(mSelected, true);
            }
            else if (mSelected.Type == NeoShopData.NeoType.CONSUMABLE)
            {
                // Game boosters are always marked true; any other booster is marked by whether
                // BoostManager holds a positive amount, so an amount of 0 marks it false.
                if (mSelected.mBoostType != BoostType.Game)
                {
                    NeoShopController.MarkBooster(mSelected, (BoostManager.GetAmount(mSelected.mBoostType) > 0));
                }
                else
                {
                    NeoShopController.MarkBooster(mSelected, true);
                }
            }
            else
            {
                NeoShopController.MarkItem(mSelected, true);
            }
        }

        //Account for upgrades
        if (mType == INV_TYPE.BOOSTER || mType == INV_TYPE.UPGRADE)
        {
            // Booster and upgrade tabs skip the availability check and show only the tertiary
            // button.
            if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
            {
                mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                mActionButtonTertiary.gameObject.SetActiveRecursively(true);
            }
        }
        else
        {
            // OWNED shows the primary button, whose delegate equips; EQUIPPED shows the secondary;
            // every other availability shows the tertiary.
            switch (mSelected.DetermineAvailability())
            {
                case NeoShopData.NeoAvail.OWNED:
                    {
                        if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
                        {
                            mActionBtnPrimary.gameObject.SetActiveRecursively(true);
                            mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                            mActionButtonTertiary.gameObject.SetActiveRecursively(false);
                        }
                        break;
                    }
                case NeoShopData.NeoAvail.EQUIPPED:
                    {
                        if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
                        {
                            mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                            mActionBtnSecondary.gameObject.SetActiveRecursively(true);
                            mActionButtonTertiary.gameObject.SetActiveRecursively(false);
                        }
                        break;
                    }
                default:
                    {
                        if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
                        {
                            mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                            mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                            mActionButtonTertiary.gameObject.SetActiveRecursively(true);
                        }
                        break;
                    }
            }
        }
    }

    //------------------------------------
    public override void PressPrimaryDel(ref POINTER_INFO ptr)
    {
        // Only a PRESS event acts; every event, pressed or not, is set to NO_CHANGE before it
        // returns by ref.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            //Don't equip upgrades, just use them once
            if (mType != INV_TYPE.UPGRADE)
            {
                // With a selection, only an OWNED item is equipped, and equipped or unavailable
                // items do nothing. With no selection, the tab falls back to showing only the
                // tertiary button.
                if (mSelected != null)
                {
                    if (mSelected.DetermineAvailability() == NeoShopData.NeoAvail.OWNED)
                    {
                        // After Equip the item counts as equipped, so the buttons switch to the
                        // same state SetSelected uses for EQUIPPED.
                        mSelected.Equip();
                    
                        if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
                        {
                            mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                            mActionBtnSecondary.gameObject.SetActiveRecursively(true);
                            mActionButtonTertiary.gameObject.SetActiveRecursively(false);
                        }

                        // Every non-null entry in mShopData is redrawn so all items show the new
                        // equip state, not only the selected one.
                        for (int i = 0; i < mShopData.Length; i++)
                        {
                            if (mShopData[i] != null)
                            {
                                mShopData[i].RefreshAppearance();
                            }
                        }
                    }
                }
                else
                {
                    if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
                    {
                        mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                        mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                        mActionButtonTertiary.gameObject.SetActiveRecursively(true);
                    }
                }
            }
        }

        ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
    }

    /// <summary>
    /// called during mScreenCheck()
    /// </summary>
    public override bool RefreshCriteriaMet()
    {
        // Each tab returns its own purchase flag; the booster tab always returns true. The base
        // result is reached only if mType is outside 0–4.
        switch (mType)
        {
            case INV_TYPE.WEAPON:
                return NeoShopController.sPlayerBoughtWeapon;
            case INV_TYPE.ARMOR:
                return NeoShopController.sPlayerBoughtArmor;
            case INV_TYPE.MODULE:
                return NeoShopController.sPlayerBoughtModule;
            case INV_TYPE.UPGRADE:
                return NeoShopController.sPlayerBoughtUpgrade;
            case INV_TYPE.BOOSTER:
                return true;
        }
        return base.RefreshCriteriaMet();
    }

    /// <summary>
    /// called during RefreshItems()
    /// </summary>
    /// <param name="displayThese">this is the itemData array that is passed in to RefreshItems()</param>
    public override void RefreshShop(NeoShopData[] displayThese)
    {
        // The base refresh runs first, then this tab's flag is cleared, so RefreshCriteriaMet
        // stays false until another purchase sets it again.
        base.RefreshShop(displayThese);

        //ALWAYS clear these
        switch (mType)
        {
            case INV_TYPE.WEAPON:
                NeoShopController.sPlayerBoughtWeapon = false;
                break;
            case INV_TYPE.ARMOR:
                NeoShopController.sPlayerBoughtArmor = false;
                break;
            case INV_TYPE.MODULE:
                NeoShopController.sPlayerBoughtModule = false;
                break;
            case INV_TYPE.UPGRADE:
                NeoShopController.sPlayerBoughtUpgrade = false;
                break;
            case INV_TYPE.BOOSTER:
                NeoShopController.sPlayerBoughtBooster = false;
                break;
        }
    }

    /// <summary>
    /// called when the player switches back to this tab.
    /// </summary>
    public override void RecieveFocus()
    {
        // When focus returns, the stored item is selected again. With none stored, the default
        // mark is shown and only the tertiary button is visible.
        if (mSelected != null)
        {
            mSelected.Select();
        }
        else
        {
            NeoShopController.MarkNothingDefault();

            if ((mActionBtnPrimary != null) && (mActionBtnSecondary != null) && (mActionButtonTertiary != null))
            {
                mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                mActionButtonTertiary.gameObject.SetActiveRecursively(true);
            }
        }

        // Every item is redrawn on focus, and the null check allows an unset array.
        if (mShopData != null)
        {
            for (int i = 0; i < mShopData.Length; i++)
            {
                if (mShopData[i] != null)
                {
                    mShopData[i].RefreshAppearance();
                }
            }
        }
    }

} //end class
