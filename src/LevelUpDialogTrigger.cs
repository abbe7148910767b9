/*
 * Plays a one-time level-up dialog when the player enters the trigger or Trigger is called,
 * lowering the music and pausing the game until the dialog ends. Whether it runs depends on two
 * PlayerPrefs flags and on a dialog existing for the player's current level. DialogTalked,
 * registered as the dialog's finish callback, restores the music, unpauses and clears the level-up
 * flag.
 */
using UnityEngine;

public class LevelUpDialogTrigger : MonoBehaviour {

    private EZGUIPopups.DialogSet ds;
    public bool AutoTrigger;
    private bool triggered;
    private int PlayerLayer;
    private float mMusicVolume;
    private float mMusicVolumeLowered;

	void Start () {
        mMusicVolume = MusicManager.MusicVolume;
        // The lowered volume is one eighth of the volume read here, and DialogTalked restores this
        // Start value rather than whatever is current then.
        mMusicVolumeLowered = MusicManager.MusicVolume / 8.0f;
        PlayerLayer = LayerMask.NameToLayer("Player");
        triggered = false;
        if (StateManager.IsBoss)
        {
            triggered = true;
        }

        ds.callWhenFinish = DialogTalked;
	}
    public void Trigger()
    {
        if (!triggered)
        {
            if (PlayerPrefs.GetInt("AfterBossDialogShouldHappen", 0) == 0)
            {
                // A missing key defaults to 666, so the dialog counts as pending until
                // DialogTalked stores 0.
                if( PlayerPrefs.GetInt("LevelUpDialogShouldHappen", 666 ) > 0 )
                {
                    if(LevelUpDialogs.DoesDialogExistForThisLevel(GUIAccess.PlayerLevel))
                    {
                        ds.items = LevelUpDialogs.GetLevelUpDialogForLevel(GUIAccess.PlayerLevel).Dialog;
                        if(EZGUIPopups.StartDialogSetST(ds))
                        {
                            MusicManager.SetMusicVolume(mMusicVolumeLowered);
                            GUIAccess.SetPause(true);
                            triggered = true;
                        }

                    }
                }
            }
        }
    }

    public void ResetTrigger()
    {
        triggered = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == PlayerLayer)
        {
            Trigger();
        }
    }
    public void DialogTalked()
    {
        SoundManager.PlayDS(LevelUpDialogs.GetEndSoundIndex());
        MusicManager.SetMusicVolume(mMusicVolume);
        GUIAccess.SetPause(false);
        PlayerPrefs.SetInt("LevelUpDialogShouldHappen", 0);
    }
}
