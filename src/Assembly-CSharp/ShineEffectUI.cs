/*
 * Sweeps a set of images across a button by moving each one from its starting x to the mirrored x.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShineEffectUI : MonoBehaviour
{
	[SerializeField]
	private Image[] images;

	private Vector2[] initalPos;

	private void Awake()
	{
		// Starting positions are captured once, so each later shine starts from the same place.
		initalPos = new Vector2[images.Length];
		for (int i = 0; i < initalPos.Length; i++)
		{
			initalPos[i] = images[i].rectTransform.anchoredPosition;
		}
	}

	public void Shine()
	{
		for (int i = 0; i < images.Length; i++)
		{
			images[i].transform.DOKill();
			images[i].rectTransform.anchoredPosition = initalPos[i];
			// The image is reset before the tween, so a repeated shine restarts the sweep; for
			// example, x = -200 tweens to 200 on unscaled time.
			images[i].rectTransform.DOAnchorPosX(0f - initalPos[i].x, FxData.UI.ButtonShineDuration).SetUpdate(true).SetEase(Ease.OutSine);
		}
	}
}
