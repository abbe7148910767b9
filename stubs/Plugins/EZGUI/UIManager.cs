// Stand-in for EZGUI's UIManager: here only its input block (EZGUI is not rebuilt here).
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public bool blockInput;

	public static UIManager instance { get { return (UIManager)FindObjectOfType(typeof(UIManager)); } }
}
