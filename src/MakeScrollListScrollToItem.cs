/*
 * Scrolls a list to a chosen item when a button is tapped, waiting 0.1 seconds after the tap
 * before calling ScrollToItem with a 0.5 second scroll.
 */
using UnityEngine;

public class MakeScrollListScrollToItem : MonoBehaviour {
    public UIButton ButtonThatForces;
    public UIScrollList ListThatObeys;
    public UIListItemContainer ItemToScrollTo;

    bool YesDoScroll;

    float delayTimer;
    float delay = 0.1f;
	void Start () {
        ButtonThatForces.SetInputDelegate(Force);
	}
	
	void Update () {
        if (YesDoScroll)
        {
            delayTimer -= Time.deltaTime;
		    if(delayTimer <= 0.0f)
            {
                if (ListThatObeys != null && ItemToScrollTo != null)
                {
                    ListThatObeys.ScrollToItem(ItemToScrollTo, 0.5f);
                }
                // Cleared even when the list or the item is missing, so each tap leads to at most
                // one scroll attempt.
                YesDoScroll = false;
            }
            
        }

	}


    public void Force(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            YesDoScroll = true;
            delayTimer = delay;
        }
    }
}
