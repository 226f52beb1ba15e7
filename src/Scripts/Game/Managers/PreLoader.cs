/*
 * Drives a loading overlay made of a message, a percent label and a bar whose width tweens toward
 * 320 times the clamped progress. StartLoading shows the overlay at full opacity and resets
 * progress to zero, UpdateView can be called any number of times in between, and EndLoading fills
 * the bar, then fades the overlay out before deactivating it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Preloader : MonoBehaviour
{
	#region Inspector settings
	[SerializeField]
	private TMP_Text loadingPercent = null;
	[SerializeField]
	private TMP_Text message = null;
	[SerializeField]
	private Image bar = null;
	#endregion
	#region Fields
	private CanvasGroup canvasGroup = null;
	#endregion


	#region Init
	private void Awake()
	{
		loadingPercent.text = 0.ToString() + "%";
		canvasGroup = GetComponent<CanvasGroup>();
	}
	public void StartLoading(bool initialLoading)
	{
		// Set message
		message.text = Loc.Get("Menu/Info/Preloader" + (initialLoading ? "Main" : "Slot"));
		// Open preloader
		gameObject.SetActive(true);
		// Teleport bar smoothly to center
		bar.rectTransform.DOKill();
		// The width snaps to near zero, so the next tween grows from empty instead of shrinking
		// from the last session's width.
		bar.rectTransform.sizeDelta = new Vector2(0.02f, bar.rectTransform.sizeDelta.y);
		UpdateView(0f);
		// Reset alpha
		canvasGroup.DOKill();
		canvasGroup.alpha = 1f;
	}
	public void EndLoading()
	{
		UpdateView(1f);
		// Running on unscaled time lets the fade finish even while the game's time scale is zero.
		canvasGroup.DOFade(0f, 0.75f).SetUpdate(true).
			OnComplete(delegate ()
			{
				// Close preloader
				gameObject.SetActive(false);
			});
	}
	#endregion


	#region Public methods
	public void UpdateView(float ratio)
	{
		// Clamp progress
		float progress = Mathf.Clamp01(ratio);
		// Update progress bar
		bar.rectTransform.DOKill();
		// For example, a ratio of 0.37 tweens the width to 118.4 and shows "37%".
		bar.rectTransform.DOSizeDelta(new Vector2(320f * progress, bar.rectTransform.sizeDelta.y), 0.5f).
			SetUpdate(true);
		// Display percent 
		loadingPercent.text = Mathf.Round(progress * 100f).ToString() + "%";
	}
	#endregion
}
