using UnityEngine;

/// <summary>
/// One in-game control button that IngameButtonsController moves between its Visible and Away spots.
/// </summary>
public class IngameButtonSlave : MonoBehaviour
{
	public GameObject Button;
	public Transform Visible;
	public Transform Away;
	public EZAnimation.EASING_TYPE GoAwayEaseType;
	public float GoAwayTime = 0.3f;
	public EZAnimation.EASING_TYPE ComeBackEaseType;
	public float ComeBackTime = 0.3f;

	void Awake()
	{
		if (Button == null)
			Button = gameObject;
	}
}
