using UnityEngine;

public delegate void ClickedEventHandler(Vector2 position);
public delegate void DraggedEventHandler(Vector2 delta);
public delegate void ScrolledEventHandler(float delta);

/// <summary>
/// Turns mouse button 0 and the scroll wheel into world input: a press and release without moving
/// is a click at the release position, moving while pressed drags by the per-frame delta in
/// pixels. Nothing is raised while TouchGuard is on.
/// </summary>
public class UserInput : MonoBehaviour
{
	public event ClickedEventHandler OnClicked;
	public event DraggedEventHandler OnDragged;
	public event ScrolledEventHandler OnScrolled;

	private bool isPressed;
	private bool isDragging;
	private Vector2 lastPosition;

	void Update()
	{
		// A press that the guard interrupted is dropped, so its release is not taken as a click.
		if (TouchGuard.IsGuarded)
		{
			isPressed = false;
			isDragging = false;
			return;
		}

		Vector2 position = (Vector2)Input.mousePosition;

		if (Input.GetMouseButtonDown(0))
		{
			isPressed = true;
			isDragging = false;
			lastPosition = position;
		}
		else if (isPressed && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Vector2 delta = position - lastPosition;
			if (delta != Vector2.zero)
			{
				isDragging = true;
				lastPosition = position;
				if (OnDragged != null)
					OnDragged(delta);
			}
		}

		if (isPressed && Input.GetMouseButtonUp(0))
		{
			isPressed = false;
			if (!isDragging && OnClicked != null)
				OnClicked(position);
		}

		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0f && OnScrolled != null)
			OnScrolled(scroll);
	}
}
