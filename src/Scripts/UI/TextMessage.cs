/*
 * Shows a one-off message box. Pop hides the HUD, fades the panel in and types the text out on a
 * tween sequence; End then shows the submit prompt. Close, which the Submit input calls, only acts
 * after typing has ended. It restores the HUD and the player, then fades out and runs the stored
 * callback.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TextMessage : MonoBehaviour
{
	private const float TimePerChar = 0.05f;
	private const float TimePerLine = 1f;

	[SerializeField] private TMP_Text text;
	[SerializeField] private CanvasGroup canvas;
	[SerializeField] private InputPrompt closePrompt;

    public bool IsOpen { get; private set; }
	public CanvasGroup Canvas => canvas;
	private float fadeDurationCoef = 1f;
	private TweenCallback onClosed;
	private bool hasEnded;
	private bool freezePlayer;
	private bool playTyping;
	private bool fadeInHudAfter;
	private Sequence seq;

	private void Awake()
	{
		canvas.alpha = 0f;
		PlayerInputs.Submit += Close;
	}

	private void OnDestroy()
	{
		PlayerInputs.Submit -= Close;
	}

	public void Pop(string msg, TweenCallback onClosed = null, bool freezePlayer = false, float fadeDurationCoef = 1f, bool playTyping = true, bool fromScarab = true)
	{
		// A second Pop while the box is open is ignored, so the first caller's callback and
		// options stay in place.
		if (IsOpen) return;
		if (msg == null) Debug.Log("Alert, " + msg + " was null!!");

		gameObject.SetActive(true);
		closePrompt.gameObject.SetActive(false);

		hasEnded = false;
		IsOpen = true;
		// Read before FadeOut hides the HUD, so Close only fades it back in if it was visible.
		fadeInHudAfter = UIManager.HUD.CanvasGroup.alpha != 0;
		this.playTyping = playTyping;
		this.onClosed = onClosed;
		this.freezePlayer = freezePlayer;
		this.fadeDurationCoef = fadeDurationCoef;
		if (freezePlayer) Player.Instance.SetActive(false);

		canvas.alpha = 0f;
		text.text = "";
		float speedCoef = fromScarab ? 1.2f : 1f;
		// Typing time grows with length: 40 characters from the scarab take 0.05 * 40 * 1.2 = 2.4
		// s. A null message counts as one character.
		float duration = TimePerChar * (msg != null ? msg.Length : 1) * speedCoef; 
		float fadeDuration = 2f * fadeDurationCoef;
		UIManager.HUD.FadeOut(0f);

		seq = DOTween.Sequence().SetUpdate(true);
		seq.Append(canvas.DOFade(1f, fadeDuration).SetEase(Ease.InCubic));

		if (fromScarab && Music.Current != Clips.Primordial)
		{
			seq.AppendCallback(() => Sounds.Play(Sfx.PrimordialBell));
		}

		seq.Append(text.DOText(msg != null ? msg : "Missing text :(", duration).SetEase(Ease.Linear).OnUpdate(OnTextUpdate));
		seq.AppendCallback(End);
	}

	private void End()
	{
		seq = null;
		hasEnded = true;
		closePrompt.PopIn("Submit", "");
	}

	public void Close()
	{
		if (!IsOpen) return;
		// Submit presses during the fade-in or the typing do nothing; the box can only close after
		// End has run.
		if (hasEnded)
		{
			if (fadeInHudAfter) UIManager.HUD.FadeIn();
			closePrompt.PopOut();
			IsOpen = false;
			if (freezePlayer) Player.Instance.SetActive(true);
			hasEnded = false;
			canvas.DOFade(0f, TimePerLine * fadeDurationCoef).SetUpdate(true).OnComplete(onClosed);

		}
	}

	private void OnTextUpdate()
	{
		if (!playTyping) return;
		// Runs on every tween update, not once per character: when the last shown character is not
		// a space, a typing sound plays if Maths.Rand is above 0.3.
		if (ExtensionsToString.GetLastChars(text.text, 1) != " " && Maths.Rand > 0.3f)
		{
			Sounds.Play(Sfx.TypingA);
		}
	}
}
