/*
 * Shows one story boss entry on a level-select screen and decides whether it is cleared, available
 * or locked. Start wires the play button and calls Refresh. Refresh reads the saved cleared flag,
 * fills the progress slider, checks the prerequisite entries and the player level, then sets the
 * frame, star and slider to match. The private available and clearedReqCleared values it leaves
 * behind decide what a tap on the play button does: a yes/no popup that can start the boss load,
 * or an explanation of why it is locked.
 */
using UnityEngine;

public class EZGUIStoryLevel : MonoBehaviour
{
    public string OutwardName;
    public string level_id;
    public string boss_id;
    public string levelDesq;
    public int levelReq;
    public EZGUIStoryLevel[] clearedReq;

    public bool cleared;
    public UIStateToggleBtn LockStar;

    public UISlider ProgressSlider;
    public GameObject[] turnOnAndOffWithSlider;

    public int StartProgressLevel;
    public int EndProgressLevel;
    public float EndProgressExp;

    public UIStateToggleBtn frame;
    public UIButton playButton;
    private bool available;
    private bool clearedReqCleared;

    private void Start()
    {
        // The handler is registered before the first Refresh, so taps always see state computed
        // from saved data.
        playButton.SetInputDelegate(PressPlayButton);
        Refresh();
    }

    // Returns 0 = available, 1 = not available, 2 = cleared, 3 = no progress slider
    public int Refresh()
    {
        if (ProgressSlider == null)
        {
            return 3;
        }

        // Any nonzero saved value counts as cleared; boss_id is lowercased and trimmed, so " Boss
        // " and "boss" share the key "StoryLevelClearedboss".
        cleared = PlayerPrefs.GetInt("StoryLevelCleared" + boss_id.ToLower().Trim(), 0) == 0 ? false : true;
        ProgressSlider.Value = Progression.ExpRatioBetweenLevels(StartProgressLevel, EndProgressLevel, EndProgressExp);

        // An empty clearedReq array leaves this true. The loop reads each prerequisite's cleared
        // field as it currently stands, so a prerequisite that refreshes after this entry is seen
        // with its older value.
        clearedReqCleared = true;
        for (int x = 0; x < clearedReq.Length; x++)
            clearedReqCleared = clearedReqCleared && clearedReq[x].cleared;

        // Level must be at least levelReq, or exactly one below it with ReadyForBoss set; with
        // levelReq 5, level 5 or more passes, and level 4 passes only if ready.
        if (clearedReqCleared && (GUIAccess.PlayerLevel > levelReq - 1 ||
            (GUIAccess.PlayerLevel == levelReq - 1 &&
            Progression.ReadyForBoss)))
        {
            available = true;
        }
        else
            available = false;


        // Cleared takes precedence over availability and hides the slider and its companion
        // objects.
        if (cleared)
        {

            frame.SetToggleState("Cleared");
            LockStar.SetToggleState("STAR");

            ProgressSlider.gameObject.active = false;
            for (int x = 0; x < turnOnAndOffWithSlider.Length; x++)
            {
                turnOnAndOffWithSlider[x].active = false;
            }

            return 2;
        }
        else
        {
            if (available)
            {
                frame.SetToggleState("Available");
                LockStar.SetToggleState("READY");

                ProgressSlider.gameObject.active = true;
                for (int x = 0; x < turnOnAndOffWithSlider.Length; x++)
                {
                    turnOnAndOffWithSlider[x].active = true;
                }
                return 0;
            }
            else
            {
                frame.SetToggleState("Unavailable");
                LockStar.SetToggleState("LOCK");

                ProgressSlider.gameObject.active = true;
                for (int x = 0; x < turnOnAndOffWithSlider.Length; x++)
                {
                    turnOnAndOffWithSlider[x].active = true;
                }
                return 1;
            }
        }
    }

    
    public void PressPlayButton(ref POINTER_INFO ptr)
    {
        // Only a tap on this entry's own play button reacts.
        if (ptr.targetObj == playButton && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (available)
            {
                EZGUIPopups.DisplayYesNoPopupST(OutwardName, levelDesq, "YES", "NO", StartThatLevel, nah); 
            }
            else
            {
                // A low level is reported before missing prerequisites when both apply.
                if (GUIAccess.PlayerLevel < levelReq)
                {
                    EZGUIPopups.DisplayOKPopupST("INSUFFICIENT EXPERIENCE", "You do not have enough experience to fight this boss yet. Collect more data cores to earn more experience.", "OK", nah);
                }
                else if (!clearedReqCleared)
                {
                    EZGUIPopups.DisplayOKPopupST("INSUFFICIENT DATA ON TARGET", "You do not have enough data on this target.", "OK", nah);
                
                }
            }
        }
    }

    public void StartThatLevel()
    {
        // If the boss does not exist, confirming does nothing.
        if (GUIAccess.DoesBossExist(level_id))
        {
            EZGUIController.GoToLoadingLevelST();
            EZGUILoadingScreenController.StartLoadingSequenceBossST(true, level_id, OutwardName, EZGUIController.GetGoToGame());
        }
    }

    /// <summary>
    /// Empty callback passed for the NO and OK choices so the popup only closes.
    /// </summary>
    public void nah()
    {
    }

    /// <summary>
    /// Reflects the last Refresh, not the current saved data.
    /// </summary>
    public bool getAvailable()
    {
        return available;
    }
}
