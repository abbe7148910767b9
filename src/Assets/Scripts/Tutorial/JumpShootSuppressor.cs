/*
 * Keeps the tutorial jump and shoot buttons hidden until EnableJumpButton or EnableShootButton
 * unlocks them. Each unlock is stored in PlayerPrefs. The object destroys itself once both buttons
 * are unlocked, or at Start if the player level is above 1.
 */
using UnityEngine;

public class JumpShootSuppressor : MonoBehaviour {

	public GameObject JumpButton;
	public GameObject ShootButton;
	private static bool JumpButtonEnabled = false;
	private static bool ShootButtonEnabled;

	private static JumpShootSuppressor Local;

	// Use this for initialization
	void Awake () {
		Local = this;
	}

	void Start()
	{		
		// Any stored value above 0 counts as unlocked. The code writes 7.
		JumpButtonEnabled = (PlayerPrefs.GetInt("TutorialSuppressJumpButtonEnabled", 0) > 0);
		ShootButtonEnabled = (PlayerPrefs.GetInt("TutorialSuppressShootButtonEnabled", 0) > 0);
		
		if((GUIAccess.PlayerLevel > 1) || (JumpButtonEnabled && ShootButtonEnabled)){
			PlayerPrefs.SetInt("TutorialSuppressJumpButtonEnabled", 7);
			PlayerPrefs.SetInt("TutorialSuppressShootButtonEnabled", 7);
			// Clearing Local means later Enable calls skip the show and animation but still set
			// the flag and the pref.
			Local = null;
			Destroy(gameObject);
		}
	}
	
	public static void EnableJumpButton()
	{	
		// Only the first unlock while the object exists shows the button and punches its mesh. The
		// flag and pref are set in every case.
		if(Local != null && !JumpButtonEnabled){
			Local.JumpButton.SetActiveRecursively(true);
			
			Transform child = Local.JumpButton.transform.FindChild("JumpButtonCollider");
			if(child != null)
			{
				child = child.FindChild("mesh_jump_button");
				if(child != null)
				{
					// Punch vector is (0,1,1)×5 = (0,5,5).
					Vector3 punchMagnitude = Vector3.up;
					punchMagnitude.z = 1;
					punchMagnitude = punchMagnitude*5;
					PunchScale.Do(child.gameObject, punchMagnitude, 3, 0.1f, null, null);
				}
			}
		}
		JumpButtonEnabled = true;
		
		PlayerPrefs.SetInt("TutorialSuppressJumpButtonEnabled", 7);
	}
	
	public static void EnableShootButton()
	{	
		if(Local != null && !ShootButtonEnabled){
			Local.ShootButton.SetActiveRecursively(true);
			
			Transform child = Local.ShootButton.transform.FindChild("ShootButtonCollider");
			if(child != null)
			{
				child = child.FindChild("mesh_shoot_button");
				if(child != null)
				{
					Vector3 punchMagnitude = Vector3.up;
					punchMagnitude.z = 1;
					punchMagnitude = punchMagnitude*5;
					PunchScale.Do(child.gameObject, punchMagnitude, 3, 0.1f, null, null);
				}
			}
		}
		ShootButtonEnabled = true;
		
		PlayerPrefs.SetInt("TutorialSuppressShootButtonEnabled", 7);
	}
	
	// Update is called once per frame
	void Update () {
		// Locked buttons are hidden again every frame.
		if(!JumpButtonEnabled)
		{
			JumpButton.SetActiveRecursively(false);
		}
		if(!ShootButtonEnabled)
		{
			ShootButton.SetActiveRecursively(false);
		}
		
		if(JumpButtonEnabled && ShootButtonEnabled)
		{
			Local = null;
			Destroy(gameObject);
		}
	}
}
