/*
 * Activate asks GUIAccess to play the ghost at mGhostIndex and logs the frame number when that
 * fails; MetaGhost turns one saved ghost string into a stage label and clear time.
 */
using UnityEngine;

public class GhostGUIController : MonoBehaviour 
{
	public int mGhostIndex;
	public EZGUIController mEZ;
	
	public void Activate()
	{
		if(!GUIAccess.PlayGhost(mGhostIndex))
		{
			Debug.Log(Time.frameCount+": Could not play the ghost with that index.");
		}
	}
}
public class MetaGhost
{
	public MetaGhost(string ghostData,int index)
	{
		// The string is split on '|' into at most five parts; only the first four are read, so
		// anything after the fourth separator stays in the unused fifth part.
		string[] ghostArgs = ghostData.Split(new char[]{'|'},5);
		// Parts 1 and 2 are integers cast to the enums, so a label looks like "name |
		// Difficulty:Length" using the enum member names.
		Stage = ghostArgs[0]+" | "+((LevelDifficulties)int.Parse(ghostArgs[1])).ToString()+":"+
			((LevelLengths)int.Parse(ghostArgs[2])).ToString();
		ClearTime = float.Parse(ghostArgs[3]);
		Index = index;
	}
	public string Stage{get;private set;}
	public float ClearTime{get;private set;}
	public int Index{get;private set;}
}
