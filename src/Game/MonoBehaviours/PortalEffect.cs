/*
 * Plays the portal effect for the last PortalEffect to run Awake, through the static Activate.
 */
using UnityEngine;

public class PortalEffect : MonoBehaviour {
	
	public GameObject[] mEffects;
	public int mSound = -1;
	public int mJingle = -1;
	public bool mIsTutorial;
	
	private static PortalEffect Local;
	void Awake()
	{
		Local = this;
		// Stays disabled until activated.
		enabled = false;
	}
	public static void Activate()
	{
		if(Local != null)
			Local.LActivate();
	}
	
	void LActivate()
	{
		enabled = true;
		// Effects spawn where the player is at that moment.
		Vector3 lPos = Player.mLocalTransform.position;
		for(int i = 0; i < mEffects.Length; ++i)
		{
			Instantiate(mEffects[i], lPos, Quaternion.identity);
		}
		// An index of -1 means no sound. Mute settings skip sound effects and music separately.
		if(mSound != -1 && !GUIAccess.MuteSFX)
		{
			SoundManager.Play(mSound);
		}
		if(mJingle != -1 && !GUIAccess.MuteMusic)
		{
			SoundManager.Play(mJingle);
		}
		PlayerGFX.Hide();
		XDistVolume.StopSound();
	}
}
