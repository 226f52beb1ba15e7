/*
 * A pause screen that fades itself in or out through UIAnimation together with all its buttons,
 * inactive ones included. Opening focuses the first button; closing also hides the options screen.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class PauseMenu : MonoBehaviour, IScreen
{
	public bool IsOpen { get; private set; }
	private SGButton[] buttons;

	private void Awake()
	{
		IsOpen = true;
		buttons = GetComponentsInChildren<SGButton>(true);
	}

	public void Open()
	{
        Debug.Log("[Freeze] - Open PauseMenu");
		IsOpen = true;
		UIAnimation.Fade(1f, this);
		UIAnimation.SmoothInMany(buttons);
		UISelection.Set(buttons[0]);
	}

	public void Close()
	{
		if (!IsOpen) return;
		Debug.Log("[Freeze] - Close PauseMenu");
		IsOpen = false;
		UIAnimation.SmoothOut(UIManager.Options);
		UIAnimation.Fade(0f, this);
		UIAnimation.SmoothOutMany(buttons);
	}
}
