/*
 * Swaps placeholder tags in a string for values set on the component, through a static Parse that
 * uses the tag table of the most recently awakened instance.
 */
using UnityEngine;

public class StoryTags : MonoBehaviour
{
	[System.Serializable]
	public class StoryTagAndValue
	{
		public string Tag;
		public string Value; 
	}
	
	public StoryTagAndValue[] STAVA;
	
	private static StoryTags Local;
	
	void Awake()
	{
		Local = this;
	}

	public static string Parse(string stringWithTags)
	{
		string toReturn = stringWithTags;
		for (uint n = 0; n < Local.STAVA.Length; n++)
		{
			// Entries apply in array order, so a tag that appears inside an earlier value is
			// replaced as well.
			toReturn = toReturn.Replace((Local.STAVA[(int)n].Tag), Local.STAVA[(int)n].Value);
		}
		return toReturn;
	}
}
