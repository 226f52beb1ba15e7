/*
 * A first-run screen that types out three messages in turn and then shows the OK button.
 * Confirming marks the screen as seen and opens the controller pop-up, which opens the title when
 * it closes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class StarterScreen : MonoBehaviour, IScreen
{
	[SerializeField] private CanvasGroup canvas;
	[SerializeField] private CanvasGroup arglKuho;
	[SerializeField] private SGButton buttonOk;
	[SerializeField] private TMP_Text msgText1;
	[SerializeField] private TMP_Text msgText2;
	[SerializeField] private TMP_Text msgText3;

	public bool IsOpen { get; private set; }

	private void Awake()
	{
		// Starts hidden when the game is set to skip the title.
		gameObject.SetActive(!GameManager.Instance.SkipTitle);
		canvas.alpha = 0;
		arglKuho.alpha = 0;
	}

	public void Open()
	{
		IsOpen = true;
		gameObject.SetActive(true);
		buttonOk.gameObject.SetActive(false);
		canvas.gameObject.SetActive(true);

		// Each DOText with From("") types from empty up to the text already in the label. The
		// steps add up to 0.35 + 1 + 5.5 + 2 + 0.4 + 0.7 = 9.95 s before OK appears.
		DOTween.Sequence()
		.SetUpdate(true)
		.Append(canvas.DOFade(1, 0.35f))
		.Append(msgText1.DOText("", 1).SetEase(Ease.OutExpo).From())
		.Append(msgText2.DOText("", 5.5f).SetEase(Ease.Linear).From())
		.Append(msgText3.DOText("", 2).SetEase(Ease.OutExpo).From())
		.Append(arglKuho.DOFade(1, 0.4f))
		.AppendInterval(0.7f)
		.AppendCallback(() =>
        {
			buttonOk.gameObject.SetActive(true);
			UISelection.Set(buttonOk);
		});
	}

	public void Close()
	{
		if (!IsOpen) return;
		IsOpen = false;
		gameObject.SetActive(false);
	}

	public void OpenPopUpController()
    {
		if (!IsOpen) return;
		Close();
		UserSettingsData.StarterScreenSeen = true;
		UIManager.OpenScreen(UIManager.PopUpController);
		// Set after OpenScreen; PopUpScreen clears OnClosed after one call, so the title opens
		// once.
		UIManager.PopUpController.OnClosed = UIManager.OpenTitle;
	}
}
