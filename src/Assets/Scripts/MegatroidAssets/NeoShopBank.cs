/*
 * Bank tab of the shop, built on NeoShopBase, that shows real-money items and routes purchases
 * through a confirmation popup. The primary and secondary action buttons are kept mutually
 * exclusive. Primary is shown only while MegatroidIAPHandler reports it can buy and is not already
 * buying. Pressing primary opens NeoShopController.BuyPopup with BuySelected as the callback,
 * which buys the selection and refreshes every entry. RecieveFocus restores the current selection
 * after a short delay, or resets the marker and buttons when nothing is selected.
 */
using UnityEngine;

public class NeoShopBank : NeoShopBase
{
    public MoneyIAP[] MoneyIAPs;

    void Start()
    {
        // Both buttons must be assigned; primary starts hidden so nothing can be bought before an
        // item is selected.
        if (mActionBtnPrimary != null && mActionBtnSecondary != null)
        {
            mActionBtnPrimary.SetInputDelegate(PressPrimaryDel);
            mActionBtnPrimary.gameObject.SetActiveRecursively(false);
            mActionBtnSecondary.gameObject.SetActiveRecursively(true);
        }
    }

    void Update()
    {
        if (mSelected != null)
        {
            mSelected.SelectUpdate();
        }
    }

    public override void SetSelected(NeoShopData data)
    {
        // The previous entry is deselected first so only the newest selection keeps its selected
        // state.
        if (mSelected != null)
        {
            mSelected.Deselect();
        }

        mSelected = data;

        if (gameObject.active)
        {
            NeoShopController.MarkMoney(mSelected);
        }

        // Primary appears only when a purchase can start now; otherwise secondary stands in for
        // it.
        if (MegatroidIAPHandler.CanBuy && !MegatroidIAPHandler.CurrentlyBuying)
        {
            if (mActionBtnPrimary != null && mActionBtnSecondary != null)
            {
                mActionBtnPrimary.gameObject.SetActiveRecursively(true);
                mActionBtnSecondary.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            if (mActionBtnPrimary != null && mActionBtnSecondary != null)
            {
                mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                mActionBtnSecondary.gameObject.SetActiveRecursively(true);
            }
        }
    }

    public override void PressPrimaryDel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (mSelected != null)
            {
                // Availability and handler state are checked again at press time, since either may
                // have changed after selection.
                if (mSelected.DetermineAvailability() == NeoShopData.NeoAvail.AVAILABLE && MegatroidIAPHandler.CanBuy && !MegatroidIAPHandler.CurrentlyBuying)
                {
                    if (mActionBtnPrimary != null && mActionBtnSecondary != null)
                    {
                        mActionBtnPrimary.gameObject.SetActiveRecursively(true);
                        mActionBtnSecondary.gameObject.SetActiveRecursively(false);
                    }

                    // BuySelected is handed over as the confirm callback and runs with the popup's
                    // answer.
                    NeoShopController.BuyPopup(new NeoShopController.ConfirmBuyDel(BuySelected), mSelected);
                }
                else
                {
                    if (mActionBtnPrimary != null && mActionBtnSecondary != null)
                    {
                        mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                        mActionBtnSecondary.gameObject.SetActiveRecursively(true);
                    }

                    EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_5, "Can't buy right now. Please doublecheck your Internets.");
                }
            }
            else 
            {
                if (mActionBtnPrimary != null && mActionBtnSecondary != null)
                {
                    mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                    mActionBtnSecondary.gameObject.SetActiveRecursively(true);
                }
            }
        }
        // Every pointer event, pressed or not, is returned with its event cleared to NO_CHANGE.
        ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
    }

    public override void BuySelected(bool buy)
    {
        // A false answer means the popup was declined, so nothing is bought or refreshed.
        if (buy)
        {
            mSelected.Buy();
            // Each non-null entry redraws so its look matches the state after the purchase.
            for (int i = 0; i < mShopData.Length; i++)
            {
                if (mShopData[i] != null)
                {
                    mShopData[i].RefreshAppearance();
                }
            }
        }
    }

    /// <summary>
    /// Pure pass-through to the base; kept as an override point.
    /// </summary>
    public override bool RefreshCriteriaMet()
    {
        return base.RefreshCriteriaMet();
    }

    public override void RefreshShop(NeoShopData[] displayThese)
    {
        base.RefreshShop(displayThese);
    }

    public override void RecieveFocus()
    {
        if (mSelected != null)
        {
            // Reselection is delayed 0.1 seconds through Invoke, which finds meh by its name
            // string, so renaming meh breaks this call.
            Invoke("meh", 0.1f);
        }
        else
        {            
            // With nothing selected, the default mark is shown and only the secondary button stays
            // visible.
            NeoShopController.MarkNothingDefault();
            if (mActionBtnPrimary != null && mActionBtnSecondary != null)
            {
                mActionBtnPrimary.gameObject.SetActiveRecursively(false);
                mActionBtnSecondary.gameObject.SetActiveRecursively(true);
            }
        }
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

    /// <summary>
    /// Delayed target of Invoke in RecieveFocus; re-runs Select on the stored entry.
    /// </summary>
    private void meh()
    {
        mSelected.Select();
    }
}
