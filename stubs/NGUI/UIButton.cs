// Stand-in for the NGUI UI plug-in's buttons (UIButton, UIImageButton): not NGUI, a plain
// replacement reacting to the messages NGUI's UICamera sends (OnClick, OnPress, OnHover).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// As in NGUI: off when the component or its collider is off; switching it turns the collider
	// (or, without one, the component) on or off.
	public bool isEnabled
	{
		get { if (!enabled) return false; Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

// Swaps its target sprite's name by state: normal, hover, pressed, disabled.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; UpdateImage(); }
	}

	void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}

	void UpdateImage() { SetSprite(mEnabled ? normalSprite : disabledSprite); }

	void OnHover(bool isOver) { if (mEnabled && enabled) SetSprite(isOver ? hoverSprite : normalSprite); }

	void OnPress(bool pressed) { if (mEnabled && enabled) SetSprite(pressed ? pressedSprite : normalSprite); }

	void SetSprite(string sprite)
	{
		if (target == null || string.IsNullOrEmpty(sprite) || target.atlas == null || target.atlas.GetSprite(sprite) == null) return;
		target.spriteName = sprite;
	}
}
