/*
 * Pauses and unpauses the game and exits the level, exposing these through static methods on the
 * instance set in Awake. Pausing takes effect at once. Unpausing and exiting first animate
 * JAGHATARALLTSOMPAUSAS to this object's position over 0.3 seconds and dismiss the panel, and only
 * the animation's completion callback unpauses the game or leaves the level.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {
    public UIPanel FieldPanel;
    public GameObject cockblock;
    public GameObject JAGHATARALLTSOMPAUSAS;

    private static PauseController Local;

    /// <summary>
    /// Becomes true in Pause and stays true during the unpause animation until UnpauseForReals
    /// runs, so TogglePause in that window calls Unpause again.
    /// </summary>
    public bool isPaused { get; private set; }

	void Awake () {
        Local = this;
	}

    void Start()
    {
        isPaused = false;
    }

    public void PressButton()
    {
    }

    public static void TogglePause()
    {
        if (Local == null) return;

        if (Local.isPaused)
        {
            Local.Unpause();
        }
        else
        {
            Local.Pause();
        }
    }
    public static bool GetPause()
    {
        if (Local == null) return false;
        return Local.isPaused;
    }

    public void Pause()
    {
        GUIAccess.SetPause(true);
        
        EZGUIController.sInvokePause();

        FieldPanel.BringIn();
        
        isPaused = true;
    }

    public void Unpause()
    {
        AnimatePosition.Do(JAGHATARALLTSOMPAUSAS, EZAnimation.ANIM_MODE.To, this.transform.position,
                           EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.3f, 0.0f, null, UnpauseForReals);
        FieldPanel.Dismiss();
    }

    public void UnpauseForReals(EZAnimation ani)
    {
        GUIAccess.SetPause(false);
        EZGUIController.sDismissPause();
        isPaused = false;
    }

    public static void ExitLevelST()
    {
        if (Local == null) return;
        Local.ExitLevel();
    }

    public void ExitLevel()
    {
            // Cleared at once rather than in the callback, so TogglePause during the exit
            // animation calls Pause.
            isPaused = false;
            AnimatePosition.Do(JAGHATARALLTSOMPAUSAS, EZAnimation.ANIM_MODE.To, this.transform.position,
                          EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.3f, 0.0f, null, ExitLevelForReals);
            FieldPanel.Dismiss();
    }

    public void ExitLevelForReals(EZAnimation ani)
    {
        EZGUIController.sGoToLevelMenu();
        GamePlayAnalytics.StageQuit(Player.mWinTimer, Player.mDeaths);
    }

    /// <summary>
    /// These helpers use Local directly, so Awake must have run first.
    /// </summary>
    public static void DismissFieldPanelAndBlock()
    {
        Local.FieldPanel.Dismiss();
        Local.cockblock.SetActiveRecursively(false);
    }

    public static void BringInFieldPanelAndBlock()
    {
        Local.FieldPanel.BringIn();
        Local.cockblock.SetActiveRecursively(true);
    }
}
