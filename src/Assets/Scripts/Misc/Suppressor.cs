/*
 * Keeps listed objects deactivated: one array every frame, and the other on a timer that repeats
 * every thisOften seconds.
 */
using UnityEngine;

public class Suppressor : MonoBehaviour
{
	public GameObject[] suppressThese;
	public GameObject[] fuckYouEveryFrame;
	public float thisOften;

	// Use this for initialization
	void Start ()
	{
		// Zero or negative intervals fall back to half a second.
		if(thisOften<=0)
		{
			thisOften=0.5f;
		}
		InvokeRepeating("Suppress",0,thisOften);
	}

	void Update()
	{
		for(int i = 0; i < fuckYouEveryFrame.Length; i++)
		{
			fuckYouEveryFrame[i].SetActiveRecursively(false);
		}
	}

	public void Suppress ()
	{
		for(int i = 0; i < suppressThese.Length; i++)
		{
			suppressThese[i].SetActiveRecursively(false);
		}
	}
}
