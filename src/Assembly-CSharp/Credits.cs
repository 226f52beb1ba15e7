/*
 * Runs the end-of-game credits once the ending cutscene raises its Ended event. The panel fades
 * in, the content scrolls at a constant speed, two post-credit messages pop in turn, and then the
 * panel fades out and control returns to the player. Each step starts the next from a tween or
 * message callback, so the order is Play, Appear, ShowFinalMessage, ShowFinalMessage2, Disappear.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

public class Credits : MonoBehaviour
{
	public static Action Ended;

	[SerializeField]
	private RectTransform content;

	[SerializeField]
	private RectTransform heart;

	[SerializeField]
	private Couple positions;

	[SerializeField]
	private float scrollingSpeed;

	private CanvasGroup canvas;

	private void Awake()
	{
		// The handler is added before the object hides itself on the next line, so Play can still
		// be reached while the panel is inactive; OnDestroy removes it.
		EndingCutscene.Ended += Play;
		gameObject.SetActive(false);
		canvas = GetComponent<CanvasGroup>();
	}

	private void OnDestroy()
	{
		EndingCutscene.Ended -= Play;
	}

	public void Play()
	{
		// From() makes the heart jump to 1.1 and ease back to its own scale, and SetLoops(-1)
		// repeats this forever.
		heart.DOScale(1.1f, 2.5f).From().SetLoops(-1)
			.SetEase(Ease.OutElastic);
		Player.Instance.SetActive(false);
		gameObject.SetActive(true);
		canvas.alpha = 0f;
		canvas.DOFade(1f, 6.5f).OnComplete(Appear);
	}

	private void Appear()
	{
		EndingCutscene.Instance.HideAllSpiritDuringCredit();
		Music.Play(Clips.Credits);
		// Scrolling time grows with distance at a fixed speed; for example, a distance of 3000 at
		// speed 100 gives 30 seconds.
		float duration = positions.Distance / scrollingSpeed;
		content.SetAnchoredPosY(positions.Min);
		content.DOAnchorPosY(positions.Max, duration).SetEase(FxData.Curve.TinyEase).OnComplete(ShowFinalMessage);
	}

	private void ShowFinalMessage()
	{
		Music.Fade(0f, 1.5f);
		UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.PostCredit1, ShowFinalMessage2, true, 1f, true, true);
	}

	private void ShowFinalMessage2()
	{
		UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.PostCredit2, Disappear, true, 1f, true, true);
	}

	private void Disappear()
	{
		WorldState.Set("CreditSeen", value: true);
		Ended?.Invoke();
		// Ended fires before the fade, and SetUpdate(true) runs the fade on unscaled time, so it
		// still finishes if the time scale is zero.
		canvas.DOFade(0f, 1f).SetUpdate(true).OnComplete(delegate
		{
			Music.Play(Clips.Town);
			Player.Instance.SetActive(true);
			CameraManager.Instance.enabled = true;
			gameObject.SetActive(false);
		});
	}
}
