/*
 * Runs one tab of a shop: fills a scroll list with shop entries, tracks the selected entry and
 * shows one of two action buttons depending on whether it can be bought. RefreshShop builds the
 * list and selects the first entry. SetSelected and RecieveFocus report the selection to
 * NeoShopController. A primary-button press opens a buy popup whose answer returns through
 * BuySelected, which buys and refreshes every entry's appearance.
 */
using UnityEngine;

public class NeoShopBase : MonoBehaviour
{
	public UIScrollList mItemScrollList;
	
	public GameObject mListItemTemplate;
	public UIListItemContainer[] mObjectsAtStartOfList;
	public UIButton mActionBtnPrimary;
	public UIButton mActionBtnSecondary;
	public int mRadioGroupID;
	
	[HideInInspector]
	public NeoShopData mSelected;
	/// <summary>
	/// Holds the array last passed to RefreshShop and stays null until then; the loops over it skip
	/// null entries.
	/// </summary>
	protected NeoShopData[] mShopData;
	
	// Use this for initialization
	void Start () 
	{
	  // The primary button is wired only when both buttons are assigned, and the tab starts with
	  // the secondary button showing and the primary hidden.
	  if(mActionBtnPrimary != null && mActionBtnSecondary != null)
	  { 
	    mActionBtnPrimary.SetInputDelegate(new EZInputDelegate(this.PressPrimaryDel));
	    mActionBtnPrimary.gameObject.SetActiveRecursively(false);
      mActionBtnSecondary.gameObject.SetActiveRecursively(true);
	  }

	}

	/// <summary>
	/// The previous entry is deselected before being replaced. The controller is told only while
	/// this object is active: consumables as boosters, upgrades as upgrades, everything else as
	/// items, each with false.
	/// </summary>
	public virtual void SetSelected(NeoShopData data)
	{
		if(mSelected != null)
      mSelected.Deselect();
		
    mSelected = data;

    if (gameObject.active)
    {
      if (mSelected.Type == NeoShopData.NeoType.CONSUMABLE)
        NeoShopController.MarkBooster(mSelected, false);
      else if (mSelected.Type == NeoShopData.NeoType.UPGRADE)
        NeoShopController.MarkUpgrade(mSelected, false);
      else
        NeoShopController.MarkItem(mSelected, false);
    }

    FixBuyButton();
	}
	
	/// <summary>
	/// While inactive both buttons are hidden; otherwise the primary shows only for AVAILABLE and
	/// the secondary for every other availability.
	/// </summary>
	void FixBuyButton()
	{
    if (!gameObject.active)
    {
      mActionBtnSecondary.gameObject.SetActiveRecursively(false);
      mActionBtnPrimary.gameObject.SetActiveRecursively(false);
      return;
    }

	  NeoShopData.NeoAvail avail = mSelected.DetermineAvailability();
	  if(avail != NeoShopData.NeoAvail.AVAILABLE)
	  {
		    if(mActionBtnPrimary != null && mActionBtnSecondary != null)
		    {
		      mActionBtnPrimary.gameObject.SetActiveRecursively(false);
		      mActionBtnSecondary.gameObject.SetActiveRecursively(true);
		    }
	  }
	  else
	  {
		  if(mActionBtnPrimary != null && mActionBtnSecondary != null)
		  {
		    mActionBtnPrimary.gameObject.SetActiveRecursively(true);
        mActionBtnSecondary.gameObject.SetActiveRecursively(false);
		  }
	  }
	}
	
	/// <summary>
	/// Forwards a per-frame update to the selected entry.
	/// </summary>
	void Update()
	{
		if(mSelected != null)
			mSelected.SelectUpdate();
	}
	
	/// <summary>
	/// Reacts only to PRESS. Availability is checked again at press time, and the popup opens only
	/// when it is AVAILABLE, with BuySelected as the callback for its answer.
	/// </summary>
	public virtual void PressPrimaryDel(ref POINTER_INFO ptr)
	{
	  if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
	  {
	    if(mSelected != null)
	    {
	      NeoShopData.NeoAvail avail = mSelected.DetermineAvailability();
	      if(avail== NeoShopData.NeoAvail.AVAILABLE) {
	        // If we can purchase, ensure we see the correct active button
  		    if(mActionBtnPrimary != null && mActionBtnSecondary != null)
  		    {
  		      mActionBtnPrimary.gameObject.SetActiveRecursively(true);
          mActionBtnSecondary.gameObject.SetActiveRecursively(false);
  		    }
  		    
	        NeoShopController.BuyPopup(BuySelected, mSelected);
	      }
	      else
	      {
  		    if(mActionBtnPrimary != null && mActionBtnSecondary != null)
  		    {
  		      mActionBtnPrimary.gameObject.SetActiveRecursively(false);
          mActionBtnSecondary.gameObject.SetActiveRecursively(true);
  		    }
  		    
	      }
	    }
	    else
	    {
		    if(mActionBtnPrimary != null && mActionBtnSecondary != null)
		    {
		      mActionBtnPrimary.gameObject.SetActiveRecursively(false);
          mActionBtnSecondary.gameObject.SetActiveRecursively(true);
		    }
	    }
	  }
	  	// Every event, pressed or not, is reset to NO_CHANGE before returning.
	  	ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}
	
	// For handling buying different types and having the correct behaviour
	public virtual void BuySelected(bool buy)
	{
	  // False means the popup was declined and nothing happens. Consumables and upgrades are
	  // bought and stay listed. Other types are bought only if their item reports available, then
	  // equipped after the default marking is cleared.
	  if(buy)
	  {
	    if(mSelected.Type == NeoShopData.NeoType.CONSUMABLE || mSelected.Type == NeoShopData.NeoType.UPGRADE)
	    {
	      mSelected.Buy();
	      
	      // Refresh this tab to maybe new criteria
        for (int i = 0; i < mShopData.Length; ++i)
        {
          if (mShopData[i] != null)
            mShopData[i].RefreshAppearance();
        }
	    }
	    else
	    {
  	    if(mSelected.MyItem.IsAvailble() == true)
  	    {
  	      mSelected.Buy();
  	      NeoShopController.MarkNothingDefault();
  	      mSelected.Equip();

  	      for (int i = 0; i < mShopData.Length; ++i)
  	      {
  	        if (mShopData[i] != null)
  	          mShopData[i].RefreshAppearance();
  	      }

          // Bought items leave the list after the appearance refresh, and the secondary button
          // shows because nothing buyable is selected.
          mItemScrollList.RemoveItem(mSelected.GetComponent<UIListItemContainer>(), true, true);
            if(mActionBtnPrimary != null && mActionBtnSecondary != null)
            {
              mActionBtnPrimary.gameObject.SetActiveRecursively(false);
              mActionBtnSecondary.gameObject.SetActiveRecursively(true);
            }
  	    }
	    }
	  }
	}

	public virtual void PressSecondaryDel(ref POINTER_INFO ptr)
	{
	}
	
	/// <summary>
	/// Start objects are instantiated as copies, so the templates stay untouched, while shop
	/// entries are added as they are. With one or more entries, the first is selected and its radio
	/// switched on.
	/// </summary>
	public virtual void RefreshShop(NeoShopData[] displayThese)
	{
		mItemScrollList.ClearList(true);
		mSelected = null;
		// Add objects at start of list
		for(int i = 0; i < mObjectsAtStartOfList.Length; ++i)
		{
			if(mObjectsAtStartOfList[i] != null)
			{
				mItemScrollList.AddItem(GameObject.Instantiate(mObjectsAtStartOfList[i].gameObject) as GameObject);
			}
		}
		
		// Add Items
		mShopData = displayThese;
		for(int i = 0; i < mShopData.Length; ++i)
		{
			mItemScrollList.AddItem( mShopData[i].gameObject );
		}
		
    if ((mShopData.Length > 0) && (mSelected == null))
    {
      mShopData[0].Select();
      mShopData[0].mRadio.Value = true;
    }
	}
	
	/// <summary>
	/// Always false here; subclasses may override it.
	/// </summary>
	public virtual bool RefreshCriteriaMet()
	{
		return false;
	}
	
	public virtual void RecieveFocus()
	{
		if(mSelected != null)
		{
		  // Consumables are marked with true on focus, unlike the false used for all types in
		  // SetSelected.
		  if(mSelected.Type == NeoShopData.NeoType.CONSUMABLE)
		    NeoShopController.MarkBooster(mSelected, true);
		  else if (mSelected.Type == NeoShopData.NeoType.UPGRADE)
		    NeoShopController.MarkUpgrade(mSelected, false);
		  else
		    NeoShopController.MarkItem(mSelected, false);

      // After 0.1 s, meh runs SetSelected with the same entry, which marks it again and fixes the
      // buttons. The string must match the method name.
      Invoke("meh", 0.1f);
		}
		else
		{
		  NeoShopController.MarkNothingDefault();
		  if(mActionBtnPrimary != null && mActionBtnSecondary != null)
		  {
		    mActionBtnPrimary.gameObject.SetActiveRecursively(false);
        mActionBtnSecondary.gameObject.SetActiveRecursively(true);
		  }
		  
		}
		
		// For all tabs we should refresh the locked/unlocked criteria appearance
    if (mShopData != null)
    {
		// Runs on every focus, whether or not an entry is selected.
		for (int i = 0; i < mShopData.Length; ++i)
		{
		  if (mShopData[i] != null)
			mShopData[i].RefreshAppearance();
		}
    }
	}

  void meh()
  {
    SetSelected(mSelected);
  }
}
