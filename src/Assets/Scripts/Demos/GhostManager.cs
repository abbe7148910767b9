/*
 * Stores recorded ghosts in PlayerPrefs as a count under "#Ghost" and one string per slot under
 * "Ghost_0", "Ghost_1" and so on. Awake sets the static Local instance and builds a MetaGhost
 * summary for every slot. The static methods reach prefabs and the GUI through Local, so they need
 * an instance to have run Awake first. Adding and removing rewrite PlayerPrefs and then rebuild
 * the summaries.
 */
using UnityEngine;

public class GhostManager : MonoBehaviour 
{
	public Ghost mGhostPrefab;
	public EZGUIController mEZ;
	
	private MetaGhost[] mMetaGhosts;
	
	private static GhostManager Local;
	
	void Awake()
	{
		Local = this;
		CreateMetaData();
	}
	
	private void CreateMetaData()
	{
		int GhostAmount = PlayerPrefs.GetInt("#Ghost",0);
		mMetaGhosts = new MetaGhost[GhostAmount];
		
		for(int i = 0; i < mMetaGhosts.Length; i++)
		{
			mMetaGhosts[i] = new MetaGhost(PlayerPrefs.GetString("Ghost_"+i),i);
		}
	}
	
	public static MetaGhost[] GetGhosts()
	{
		return Local.mMetaGhosts;
	}
	
	public static bool PlayGhost(int index)
	{
		int GhostAmount = PlayerPrefs.GetInt("#Ghost",0);
		if(GhostAmount == 0)
			return false;
		// An index of -1 selects the newest ghost, e.g. with 3 saved ghosts it becomes 2.
		if(index == -1)
			index = GhostAmount-1;
		if(index >= GhostAmount)
			return false;
		if(index < 0)
			return false;
		
		Ghost ghost = Object.Instantiate(Local.mGhostPrefab) as Ghost;
		ghost.Begin(PlayerPrefs.GetString("Ghost_"+index));
		StateManager.SetState(1, 0);
		Local.mEZ.GoToGame();
		ghost.transform.parent = GenerationTable.Root;
		return true;
	}
	
	public static void RemoveGhost(int index)
	{
		int GhostAmount = PlayerPrefs.GetInt("#Ghost",0);
		if(GhostAmount == 0)
			return;
		if(index >= GhostAmount)
			return;
		if(index < 0)
			return;
		
		// Each later slot is copied one place down to fill the gap; the old last slot keeps its
		// string but lies beyond the new count.
		for(int i = index; i < GhostAmount-1; i++)
		{
			PlayerPrefs.SetString("Ghost_"+i,
				PlayerPrefs.GetString("Ghost_"+(i+1))
					);
		}
		PlayerPrefs.SetInt("#Ghost",GhostAmount-1);
		
		Local.CreateMetaData();
	}	
	
	public static void AddGhost(string data)
	{
		// The new ghost goes into the slot equal to the old count, so IDs are zero-based and
		// dense.
		int currentGhostCount = PlayerPrefs.GetInt("#Ghost",0);
		PlayerPrefs.SetInt("#Ghost",currentGhostCount+1);
		PlayerPrefs.SetString("Ghost_" + currentGhostCount,data);
		
		Local.CreateMetaData();
		
		Debug.Log(Time.frameCount+": Saved Ghost as ID: "+currentGhostCount);
	}
	
	public static string GetGhost(int index)
	{
		// Returns an empty string when no ghost is saved at that index.
		return PlayerPrefs.GetString("Ghost_"+index,string.Empty);
	}
}
public class GhostAnimation
{
	public string mAnimation;
	public float mPlayTime;
	
	public GhostAnimation(string anim)
	{
		mAnimation = anim;
	}
	public GhostAnimation(string anim, float playTime)
	{
		mAnimation = anim;
		mPlayTime = playTime;
	}
}
