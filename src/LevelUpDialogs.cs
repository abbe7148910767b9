/*
 * Holds the level-up dialogs set in the inspector and exposes them, along with the end sound
 * index, through static methods backed by the instance registered in Awake. Lookups scan the array
 * and take the first entry whose Level matches.
 */
using UnityEngine;

public class LevelUpDialogs : MonoBehaviour {

    public int mEndSound = -1;

    [System.Serializable]
    public class LevelUpDialog
    {
        public int Level;
        public EZGUIPopups.DialogItem[] Dialog;
    }
    public LevelUpDialog[] IngameDialogs;
    
    static private LevelUpDialogs Local;
	void Awake () {
        Local = this;
	}

    static public bool DoesDialogExistForThisLevel(int Level)
    {
        for (int x = 0; x < Local.IngameDialogs.Length; x++)
        {
            if (Local.IngameDialogs[x].Level == Level)
            {
                return true;
            }
        }
        return false;
    }
    static public LevelUpDialog GetLevelUpDialogForLevel(int Level)
    {
        for (int x = 0; x < Local.IngameDialogs.Length; x++)
        {
            if (Local.IngameDialogs[x].Level == Level)
            {
                return Local.IngameDialogs[x];
            }
        }
        // With no match, a new LevelUpDialog is returned whose Dialog is null; the trigger calls
        // DoesDialogExistForThisLevel before this.
        return new LevelUpDialog();
    }
	void Update () {
        // Holding P stores the pending value again on every frame it is held.
        if (Input.GetKey(KeyCode.P))
        {
            PlayerPrefs.SetInt("LevelUpDialogShouldHappen", 666);
            Debug.Log("DIALOG SET TO HAPPEN");
            Debug.Log(GUIAccess.PlayerLevel.ToString());
        }
	}

    static public int GetEndSoundIndex()
    {
        return Local.mEndSound;
    }
}
