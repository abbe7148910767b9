// Stand-in for EZGUI's UIPanel (EZGUI is not rebuilt here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void BringIn() { gameObject.SetActiveRecursively(true); }
	public void Dismiss() { gameObject.SetActiveRecursively(false); }
}
