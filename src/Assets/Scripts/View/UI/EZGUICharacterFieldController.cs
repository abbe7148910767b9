/*
 * Shows the player's two currency counts, level text and experience bar from GUIAccess, and
 * toggles a field panel in and out. Each display is refreshed only when its GUIAccess value
 * differs from the copy cached in the prev fields. While isTimeForBoss is set, the level and
 * experience bar are hidden every frame. Static methods reach the instance that Awake stores in
 * Local.
 */
using UnityEngine;

public class EZGUICharacterFieldController : MonoBehaviour 
{
	public SpriteText FulPengar;
	public SpriteText FinPengar;
	public SpriteText Level;
	public UISlider ExpSlider;
    public static bool isTimeForBoss;
    public static string timeForThisBoss;
	
	public UIPanel FieldPanel;
	public UIPanel FieldBlock;
	bool PanelOut;

    public UIStateToggleBtn UpDown;
    public UIStateToggleBtn BigUpDown;
	
	float prevExpRatio;
	int prevSpaceDollars;
	int prevPrem;
	int prevLev;
	
	bool firstUpdate;
	
	static EZGUICharacterFieldController Local;

    void Awake()
    {
        Local = this;
        // Awake resets the shared boss state for each new instance.
        timeForThisBoss = "NO";
        isTimeForBoss = false;
    }

	// Use this for initialization
	void Start () 
	{
        // Players below level 5 start with the boss flag cleared.
        if (GUIAccess.PlayerLevel < 5)
        {
            isTimeForBoss = false;
        }

		firstUpdate = true;
		
		PanelOut = false;

        ExpSlider.Value = GUIAccess.ExpToLevelRatio;
		prevExpRatio = GUIAccess.ExpToLevelRatio;
		
		FulPengar.Text = GUIAccess.SpaceDollars.ToString();
		prevSpaceDollars = GUIAccess.SpaceDollars;
		
		FinPengar.Text = GUIAccess.PremiumCash.ToString();
		prevPrem = GUIAccess.PremiumCash;
		
		prevLev = GUIAccess.PlayerLevel;
		// Capacity 7 fits "LVL:" plus three digits; longer text just grows the builder.
		System.Text.StringBuilder levelText = new System.Text.StringBuilder(7);
		levelText.Append("LVL:");
		levelText.Append(prevLev.ToString());
		
		Level.Text = levelText.ToString();
	}

    public static bool GetPanelOut()
    {
        // Unlike the other static methods there is no null check, so Awake must have run first.
        return Local.PanelOut;
    }

    public static void WhenActivatedIngame()
    {
        if (Local == null) 
            return;

        Debug.Log("WhenActivatedIngame");
        Local.UpDown.gameObject.active = false;
        Local.BigUpDown.gameObject.active = false;
    }

    public static void SetLocalObjectActive(bool pactive)
    {
        if (Local == null)
            return;

        Debug.Log("Setting local object active: " + pactive);
        Local.gameObject.transform.parent.gameObject.SetActiveRecursively(pactive);
    }

    void Update()
	{
		if(GUIAccess.SpaceDollars != prevSpaceDollars)
		{
			FulPengar.Text = GUIAccess.SpaceDollars.ToString();
			prevSpaceDollars = GUIAccess.SpaceDollars;
		}
		
		if(GUIAccess.PremiumCash != prevPrem)
		{
			FinPengar.Text = GUIAccess.PremiumCash.ToString();
			prevPrem = GUIAccess.PremiumCash;
		}
		
		// An exact float comparison, so any change in the ratio refreshes the slider.
		if(GUIAccess.ExpToLevelRatio != prevExpRatio)
		{
            ExpSlider.Value = GUIAccess.ExpToLevelRatio;
			prevExpRatio = GUIAccess.ExpToLevelRatio;
		}
		
		if(GUIAccess.PlayerLevel != prevLev)
		{
			prevLev = GUIAccess.PlayerLevel;
			System.Text.StringBuilder levelText = new System.Text.StringBuilder(7);
			levelText.Append("LVL:");
			levelText.Append(prevLev.ToString());
			
			Level.Text = levelText.ToString();
		}
		
		// On the first frame the slider value is applied once more.
		if(firstUpdate == true)
		{
            ExpSlider.Value = GUIAccess.ExpToLevelRatio;

			firstUpdate = false;
		}

        // Active states are set every frame, so clearing the flag shows the level and bar again on
        // the next Update.
        if (isTimeForBoss)
        {
            Level.gameObject.active = false;
            ExpSlider.gameObject.active = false;
        }
        else
        {
            Level.gameObject.active = true;
            ExpSlider.gameObject.active = true;
        }
	}
	
	// Called from attached Buttons
	public void PressButton()
	{
		// Toggles the panel and its blocker together and sets UpDown to the matching "Up" or
		// "Down" state.
		if(PanelOut == true)
		{
			FieldPanel.Dismiss();
			FieldBlock.Dismiss();
			
			UpDown.SetToggleState("Down");
			
			PanelOut = false;
		}
		else
		{
			FieldPanel.BringIn();
			FieldBlock.BringIn();

			UpDown.SetToggleState("Up");
			
			PanelOut = true;
		}
	}

    /// <summary>
    /// No null check; Local must be set first.
    /// </summary>
    public static void PressButtonST()
    {
        Local.PressButton();
    }
}
