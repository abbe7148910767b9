/*
 * Keeps the three story buttons (new boss, level up and next chapter) in step with the story
 * levels and the story screen. Awake publishes the instance and both colours through static
 * fields, so other code can reach them through sRefresh and the static colours. While this
 * component is enabled, the story screen is shown and every button is hidden. Disabling it hides
 * the screen, turns the buttons back on and then runs Refresh, which picks which button to show
 * from the levels' results.
 */
using UnityEngine;

public class EZGUIStoryController : MonoBehaviour
{
    public EZGUIStoryLevel[] levels;
    public EZGUIController MC;

    public static Color DeniedColorS;
    public static Color AccessColorS;
    public Color DeniedColor;
    public Color AccessColor;

    public float refreshTime;

    public GameObject NewBossStoryButton;
    public GameObject LevelUpStoryButton;
    public GameObject NextChapterStoryButton;

    public GameObject StoryScreen;

    /// <summary>
    /// Set in Awake and used by sRefresh, so sRefresh needs Awake to have run on an instance first.
    /// </summary>
    private static EZGUIStoryController Local;

    private void Awake()
    {
        Local = this;
        // Copies the inspector colours into statics so code without a reference to this component
        // can read them; later changes to the instance fields are not copied over.
        DeniedColorS = DeniedColor;
        AccessColorS = AccessColor;
    }

    private void Start()
    {
        if (NewBossStoryButton != null)
            NewBossStoryButton.SetActiveRecursively(false);
        if (LevelUpStoryButton != null)
            LevelUpStoryButton.SetActiveRecursively(false);
        if (NextChapterStoryButton != null)
            NextChapterStoryButton.SetActiveRecursively(false);
        StoryScreen.active = true;
    }

    private void OnEnable()
    {
        if (NewBossStoryButton != null)
            NewBossStoryButton.SetActiveRecursively(false);
        if (LevelUpStoryButton != null)
            LevelUpStoryButton.SetActiveRecursively(false);
        if (NextChapterStoryButton != null)
            NextChapterStoryButton.SetActiveRecursively(false);
        StoryScreen.active = true;
    }

    private void OnDisable()
    {
        if (NewBossStoryButton != null)
            NewBossStoryButton.SetActiveRecursively(true);
        if (LevelUpStoryButton != null)
            LevelUpStoryButton.SetActiveRecursively(true);
        if (NextChapterStoryButton != null)
            NextChapterStoryButton.SetActiveRecursively(true);

        if (StoryScreen != null)
        {
            StoryScreen.active = false;
        }

        // Refresh runs after StoryScreen is deactivated, so its final check sees the screen as
        // hidden and leaves the chosen button showing.
        Refresh();
    }

    public static void sRefresh()
    {
        Local.Refresh();
    }

    public void Refresh()
    {
        // 0 = available, 1 = not available, 2 = cleared
        int playableBoss = 2;
        // Takes the lowest result over all levels, so one available level outweighs any number of
        // unavailable or cleared ones; for example, results 2, 1, 2 give 1 and show only the
        // level-up button. With an empty array the value stays 2 and the next-chapter button is
        // chosen.
        for (int x = 0; x < levels.Length; x++)
        {
            int result = levels[x].Refresh();
            if (result < playableBoss)
                playableBoss = result;
        }

        // A value outside 0 to 2 matches no case and leaves the buttons as they were.
        switch (playableBoss)
        {
            case 0:
                if(NewBossStoryButton != null)
                    NewBossStoryButton.SetActiveRecursively(true);
                if (LevelUpStoryButton != null)
                    LevelUpStoryButton.SetActiveRecursively(false);
                if (NextChapterStoryButton != null)
                    NextChapterStoryButton.SetActiveRecursively(false);
                break;
            case 1:
                if (NewBossStoryButton != null)
                    NewBossStoryButton.SetActiveRecursively(false);
                if (LevelUpStoryButton != null)
                    LevelUpStoryButton.SetActiveRecursively(true);
                if (NextChapterStoryButton != null)
                    NextChapterStoryButton.SetActiveRecursively(false);
                break;
            case 2:
                if (NewBossStoryButton != null)
                    NewBossStoryButton.SetActiveRecursively(false);
                if (LevelUpStoryButton != null)
                    LevelUpStoryButton.SetActiveRecursively(false);
                if (NextChapterStoryButton != null)
                    NextChapterStoryButton.SetActiveRecursively(true);
                break;
        }

        // While the story screen is shown, every button is hidden again, overriding the choice
        // made above.
        if (StoryScreen.active)
        {
            if( NewBossStoryButton != null ) NewBossStoryButton.SetActiveRecursively(false);
            if (LevelUpStoryButton != null ) LevelUpStoryButton.SetActiveRecursively(false);
            if (NextChapterStoryButton != null) NextChapterStoryButton.SetActiveRecursively(false);
        }
    }
}
