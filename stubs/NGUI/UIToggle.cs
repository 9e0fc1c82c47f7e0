// Stand-in for the NGUI UI plug-in's toggle and popup list (UIToggle, UIPopupList): not NGUI, a
// plain replacement: a click flips a toggle; changing a value runs onChange with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;

	// Before Start the value is startsActive; Start applies it (running onChange).
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else Set(value); }
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		UIToggle old = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = old; }
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	// Setting a value (even the same one) runs onChange.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList old = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = old; }
		}
	}

	// As in NGUI, a list started without a selection selects its first item.
	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
	}
}
