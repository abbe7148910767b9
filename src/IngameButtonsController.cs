/*
 * Slides a set of in-game buttons out of view and back through one static instance. Awake stores
 * the instance, and the static methods act on its current button array, which SetButtons can swap.
 * Dismissing moves each button to its Away position and deactivates it when its animation ends.
 * Bringing in activates the buttons first, then moves them to their Visible position. The delayed
 * bring-in always uses the timed animation.
 */
using UnityEngine;

public class IngameButtonsController : MonoBehaviour
{
    public IngameButtonSlave[] controlledButtons;

    /// <summary>
    /// Set in Awake; every static method except BringInIngameButtonsDelay dereferences it without a
    /// null check.
    /// </summary>
    private static IngameButtonsController Local;

    private void Awake()
    {
        Local = this;
    }
    
    public static void SetButtons(IngameButtonSlave[] buttons)
    {
        Local.controlledButtons = buttons;
    }
    
    public static void DismissIngameButtons(bool instantly)
    {
        if (instantly)
        {
            for (int x = 0; x < Local.controlledButtons.Length; x++)
            {
                // Zero duration makes the move immediate, but TurnButtonsOff still runs as the
                // completion callback.
                AnimatePosition.Do( Local.controlledButtons[x].Button, EZAnimation.ANIM_MODE.To, Local.controlledButtons[x].Away.localPosition,
                                         EZAnimation.GetInterpolator(Local.controlledButtons[x].GoAwayEaseType), 0.0f, 0.0f, null, Local.TurnButtonsOff );
            }
            
        }
        else
        {
            for (int x = 0; x < Local.controlledButtons.Length; x++)
            {
                AnimatePosition.Do(Local.controlledButtons[x].Button, EZAnimation.ANIM_MODE.To, Local.controlledButtons[x].Away.localPosition,
                                 EZAnimation.GetInterpolator(Local.controlledButtons[x].GoAwayEaseType), Local.controlledButtons[x].GoAwayTime, 0.0f, null, Local.TurnButtonsOff );
            }
        }
    }
    
    public static void BringInIngameButtonsDelay(float delay)
    {
        if (Local != null)
        {
            // Invoke calls by method name, so renaming BringInvoke breaks the delayed bring-in.
            Local.Invoke("BringInvoke", delay);
        }
    }
    
    private void BringInvoke()
    {
        BringInIngameButtons(false);
    }

    public static void BringInIngameButtons(bool instantly)
    {
        // Buttons are activated before moving so they are visible while sliding in.
        Local.TurnButtonsOn();
        if (instantly)
        {
            for (int x = 0; x < Local.controlledButtons.Length; x++)
            {
                AnimatePosition.Do(Local.controlledButtons[x].Button, EZAnimation.ANIM_MODE.To, Local.controlledButtons[x].Visible.localPosition,
                                         EZAnimation.GetInterpolator(Local.controlledButtons[x].ComeBackEaseType), 0.0f, 0.0f, null, null);
            }
        }
        else
        {
            for (int x = 0; x < Local.controlledButtons.Length; x++)
            {
                AnimatePosition.Do(Local.controlledButtons[x].Button, EZAnimation.ANIM_MODE.To, Local.controlledButtons[x].Visible.localPosition,
                                         EZAnimation.GetInterpolator(Local.controlledButtons[x].ComeBackEaseType), Local.controlledButtons[x].ComeBackTime, 0.0f, null, null);
            }
        }

    }

    public void TurnButtonsOn()
    {
        // Outside a running game the buttons keep whatever active state they already had.
        if (StateManager.GameOn)
        {
            for (int x = 0; x < controlledButtons.Length; x++)
            {
                controlledButtons[x].Button.SetActiveRecursively(true);
            }
        }
    }

    public void TurnButtonsOff(EZAnimation ani)
    {
        if (StateManager.GameOn)
        {
            for (int x = 0; x < controlledButtons.Length; x++)
            {
                // The finished animation's subject identifies which button to deactivate, because
                // each button has its own animation.
                if (controlledButtons[x].Button == (GameObject)ani.GetSubject())
                    controlledButtons[x].Button.SetActiveRecursively(false);
            }
        }
    }
}
