// Stand-in for EZGUI's UIRadioBtn (EZGUI is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	static readonly List<UIRadioBtn> sNumbered = new List<UIRadioBtn>();

	public bool useParentForGrouping = true;
	public int radioGroup;
	bool radioValue;

	public bool Value
	{
		get { return radioValue; }
		set
		{
			bool was = radioValue;
			radioValue = value;
			if (value) PopOtherButtonsInGroup();
			if (was != value) ValueChanged();
		}
	}

	public void SetGroup(int groupID)
	{
		radioGroup = groupID;
		if (!sNumbered.Contains(this)) sNumbered.Add(this);
		if (radioValue) PopOtherButtonsInGroup();
	}

	void Awake() { if (!sNumbered.Contains(this)) sNumbered.Add(this); }
	void OnDestroy() { sNumbered.Remove(this); }

	protected override void Tapped() { Value = true; }

	// The group is the parent object when useParentForGrouping, else every button with the same group number.
	void PopOtherButtonsInGroup()
	{
		if (useParentForGrouping && transform.parent != null)
		{
			foreach (Transform sibling in transform.parent)
			{
				UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
				if (other != null && other != this && other.useParentForGrouping) other.Pop();
			}
			return;
		}
		foreach (UIRadioBtn other in sNumbered.ToArray())
			if (other != null && other != this && other.radioGroup == radioGroup && !(other.useParentForGrouping && other.transform.parent != null)) other.Pop();
	}

	void Pop()
	{
		if (!radioValue) return;
		radioValue = false;
		ValueChanged();
	}
}
