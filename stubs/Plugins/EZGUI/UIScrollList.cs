// Stand-in for EZGUI's UIScrollList (EZGUI is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public float itemSpacing = 1f;
	readonly List<UIListItemContainer> mItems = new List<UIListItemContainer>();

	public int Count { get { return mItems.Count; } }
	public UIListItemContainer GetItem(int index) { return mItems[index]; }

	public void AddItem(UIListItemContainer item) { InsertItem(item, mItems.Count); }

	public void AddItem(GameObject itemGO)
	{
		UIListItemContainer item = itemGO.GetComponent<UIListItemContainer>();
		if (item == null) { Debug.LogError("GameObject \"" + itemGO.name + "\" has no list item component to add to the list."); return; }
		AddItem(item);
	}

	public void InsertItem(UIListItemContainer item, int position)
	{
		mItems.Remove(item);
		mItems.Insert(Mathf.Clamp(position, 0, mItems.Count), item);
		item.transform.parent = transform;
		RepositionItems();
	}

	/// <summary>
	/// doEasing is ignored, so the remaining items jump into place, where EZGUI can ease them
	/// there.
	/// </summary>
	public void RemoveItem(UIListItemContainer item, bool destroy, bool doEasing) { RemoveItem(mItems.IndexOf(item), destroy); }

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= mItems.Count) return;
		UIListItemContainer item = mItems[index];
		mItems.RemoveAt(index);
		if (item != null)
		{
			if (destroy) Destroy(item.gameObject);
			else item.transform.parent = null;
		}
		RepositionItems();
	}

	public void ClearList(bool destroy)
	{
		while (mItems.Count > 0) RemoveItem(mItems.Count - 1, destroy);
	}

	// Items stack downwards from the list's origin, itemSpacing apart.
	public void RepositionItems()
	{
		mItems.RemoveAll(i => i == null);
		for (int i = 0; i < mItems.Count; i++) mItems[i].transform.localPosition = new Vector3(0f, -i * itemSpacing, 0f);
	}

	// Scrolling only moves what is drawn.
	public void ScrollListTo(float pos) { }
	/// <summary>
	/// Does nothing here, while EZGUI scrolls the list over scrollTime to bring the item into view.
	/// </summary>
	public void ScrollToItem(UIListItemContainer item, float scrollTime) { }
}
