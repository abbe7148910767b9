/*
 * Chooses which of two renderer sets is visible, soft or hard currency, by enabling renderers
 * only; the GameObject fields are not touched here.
 */
using UnityEngine;

public class CurrencySwitch : MonoBehaviour
{
	
	// Credits or Bucks
	public GameObject SoftCurrency;
	public GameObject HardCurrency;
	public Renderer[] mHardCurrencyRends;
	public Renderer[] mSoftCurrencyRends;
	
	public void Choose (bool ShowSoft)
	{
		// Each branch hides one set before showing the other, so a renderer listed in both sets
		// ends up enabled.
		if (ShowSoft)
		{
			for(int i=0; i < mHardCurrencyRends.Length; i++)
			{
				mHardCurrencyRends[i].enabled = false;
			}
			
			for(int i=0; i < mSoftCurrencyRends.Length; i++)
			{
				mSoftCurrencyRends[i].enabled = true;
			}
		}
		else
		{
            for (int i = 0; i < mSoftCurrencyRends.Length; i++)
            {
                mSoftCurrencyRends[i].enabled = false;
            }

            for (int i = 0; i < mHardCurrencyRends.Length; i++)
            {
                mHardCurrencyRends[i].enabled = true;
            }
		}
	}
	
	public void ChooseNone ()
	{
		// Disables both sets, so neither currency shows.
		for(int i=0; i < mSoftCurrencyRends.Length; i++)
		{
			mSoftCurrencyRends[i].enabled = false;
		}
		
		for(int i=0; i < mHardCurrencyRends.Length; i++)
		{
			mHardCurrencyRends[i].enabled = false;
		}
	}
}
