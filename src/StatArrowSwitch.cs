/*
 * Shows at most one of three stat arrows: ChooseArrow first hides all three renderers, then
 * enables the one for UP, DOWN or SAME, while DISABLED or any other value leaves all hidden. All
 * three renderers must be assigned.
 */
using System;
using UnityEngine;

public class StatArrowSwitch : MonoBehaviour
{
    public Renderer mUpArrowRend = null;

    public Renderer mDownArrowRend = null;

    public Renderer mSameArrowRend = null;

	//--------------------------------
	public void ChooseArrow(StatArrowType Type)
	{
        mUpArrowRend.enabled = false;
        mDownArrowRend.enabled = false;
        mSameArrowRend.enabled = false;

        if(Type != StatArrowType.DISABLED)
		{
            switch(Type)
			{
                case StatArrowType.UP:
                    mUpArrowRend.enabled = true;
                    break;
                case StatArrowType.DOWN:
                    mDownArrowRend.enabled = true;
                    break;
                case StatArrowType.SAME:
                    mSameArrowRend.enabled = true;
                    break;
            }
        }
	}
}
