/*
 * Shows log lines in an on-screen scroll list. Awake stores this instance in a static field so the
 * static Log can reach the list and add items, while the panel itself is shown or hidden
 * separately.
 */
using UnityEngine;

public class EZGUIDebugLog : MonoBehaviour
{
	public UIPanel mPanel;
	public UIScrollList mDebugList;
	public UIListItemContainer mDebugTemplate;

	private static EZGUIDebugLog Local;
	
	private void Awake()
	{
		Local = this;	
	}
	
	public void ShowDebug()
	{
		mPanel.BringIn();
	}
	
	public void HideDebug()
	{
		mPanel.Dismiss();
	}
	
	/// <summary>
	/// Needs Awake to have run first, because it reaches the list only through the static instance;
	/// each message clones the template item, and the list then scrolls to position 1, its far end.
	/// </summary>
	public static void Log(string log)
	{
		UIListItemContainer debug = (Instantiate(Local.mDebugTemplate.gameObject) as GameObject).GetComponent<UIListItemContainer>();
		debug.Text = log;
		Local.mDebugList.AddItem(debug);
		Local.mDebugList.ScrollListTo(1);
	}
	
	public void ClearDebug()
	{
		mDebugList.ClearList(true);
	}
}
