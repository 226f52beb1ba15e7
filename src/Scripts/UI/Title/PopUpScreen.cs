/*
 * A pop-up panel that fades in on unscaled time and focuses its first selectable, if it has one.
 * Close hides it at once and runs OnClosed a single time, then clears it, so a callback set for
 * one opening can't run on a later one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopUpScreen : MonoBehaviour, IScreen
{
	[SerializeField] private Selectable[] selectables;
	public System.Action OnClosed;
	private CanvasGroup canvas;
	public Selectable[] Selectables => selectables;
	public bool IsOpen { get; private set; }

	private void Awake()
    {
		canvas = GetComponent<CanvasGroup>();
	}

	public void Open()
	{
		IsOpen = true;
		gameObject.SetActive(true);
		canvas.DOFade(1f, 0.5f).SetUpdate(true);
        canvas.interactable = true;
		if (selectables.Length > 0) UISelection.Set(selectables[0]);
	}

	public void Close()
	{
		if (IsOpen)
        {
			IsOpen = false;
			gameObject.SetActive(false);
			if (OnClosed != null)
            {
				OnClosed();
				OnClosed = null;
			}
		}
	}

	private void FadeOff()
    {
		UISelection.Unselect();
		canvas.interactable = false;
		// Drops focus and interactivity first, then calls Close when the 0.5 s fade finishes.
		canvas.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(Close);
	}

	public int GetSelectionIndex()
    {
		for (int i = 0; i < selectables.Length; i++)
		{
			// Returns the index of the first toggle that is on, or 0 if none is.
			if ((selectables[i] as SGToggle).isOn) return i;
		}
		return 0;
	}

	public void SetToggleAndSelectionState(int index)
	{
		UISelection.Set(selectables[index]);
		for (int i = 0; i < 3; i++)
		{
			(selectables[i] as SGToggle).isOn = i == index;
		}
	}

	public void SetControllerType(string value)
	{
		DeviceManager.SetController(value);
	}

	public void SetControlMode(int value)
	{
		DeviceManager.SetControlMode(value);
	}
}
