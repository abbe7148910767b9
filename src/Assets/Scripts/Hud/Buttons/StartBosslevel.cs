/*
 * Button for starting a boss level. Each frame its label reads LOADING until GUIAccess reports the
 * boss for level_id exists. Pressing it only loads the level once that check passes.
 */
using UnityEngine;

public class StartBosslevel : MonoBehaviour
{
	public string OutwardName;
	public string level_id;
	public SpriteText startText;
	
	// Update is called once per frame
	void Update()
	{
		if(GUIAccess.DoesBossExist(level_id))
		{
			startText.Text = "START MEGATROID";
		}
		else
		{
			startText.Text = "LOADING";
		}
	}
	
	public void startlevel(){
		if(GUIAccess.DoesBossExist(level_id))
		{
			EZGUIController.GoToLoadingLevelST();
			EZGUILoadingScreenController.StartLoadingSequenceBossST(true, level_id, OutwardName, EZGUIController.GetGoToGame());
		}
		else
		{
			Debug.Log("ERROR: " + level_id + " is not a valid Level ID");
		}
	}
}
