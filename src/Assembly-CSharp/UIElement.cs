/*
 * Base component that caches its RectTransform, optional CanvasGroup and Image, and descendant
 * UIElements in Awake, recording starting position and scale so ResetToOrigin can restore them
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIElement : MonoBehaviour
{
	public UIElement[] Children { get; private set; }

	public RectTransform Rect { get; private set; }

	public CanvasGroup CanvasGroup { get; private set; }

	public Image Image { get; private set; }

	public Vector3 AnchoredOrigin { get; private set; }

	public Vector3 LocalOrigin { get; private set; }

	public Vector3 ScaleOrigin { get; private set; }

	protected virtual void Awake()
	{
		Rect = GetComponent<RectTransform>();
		// Includes this element itself, since GetComponentsInChildren also searches the object's
		// own components.
		Children = GetComponentsInChildren<UIElement>();
		CanvasGroup = GetComponent<CanvasGroup>();
		Image = GetComponent<Image>();
		AnchoredOrigin = Rect.anchoredPosition;
		LocalOrigin = Rect.localPosition;
		ScaleOrigin = Rect.localScale;
	}

	public void ResetToOrigin(bool byAnchor = true)
	{
		if (byAnchor)
		{
			Rect.anchoredPosition = AnchoredOrigin;
		}
		else
		{
			Rect.localPosition = LocalOrigin;
		}
		Rect.localScale = ScaleOrigin;
	}
}
