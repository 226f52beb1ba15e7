using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CutsceneIntro : MonoBehaviour
{
	/// <summary>
	/// Scales most durations, e.g. 1.5f * TimeMod = 1.32 s. The interval of 3.52 s is not scaled.
	/// </summary>
	private const float TimeMod = 0.88f;

	[SerializeField]
	private Sprite[] sceneImages = default;

	[SerializeField]
	private CanvasGroup canvas = default;
	[SerializeField]
	private Image imageBot = default;
	[SerializeField]
	private Image imageTop = default;

	[SerializeField]
	private bool debugAutoPlay = false;

	private TweenCallback OnComplete;

	private const string FadeImageTop = "FadeImageTop";
	private const string IntroCutsceneTween = "IntroCutsceneTween";

	private int indexImg = 0;

	public static bool IsRunning { get; private set; }

	private void Awake()
	{
		if (debugAutoPlay)
		{
			Begin(null);
		}

		PlayerInputs.Skip += Skip;

		imageTop.SetAlpha(0f);
		imageBot.SetAlpha(0f);
	}

	private void OnDestroy()
	{
		PlayerInputs.Skip -= Skip;
	}

	public Sequence Begin( TweenCallback onComplete)
	{
		IsRunning = true;
		UIManager.Background.Open();
		UIManager.HUD.Deactivate();
		OnComplete = onComplete;
		gameObject.SetActive(true);
		canvas.alpha = 1f;
		indexImg = -1;

		imageBot.SetAlpha(0f);
		imageTop.SetAlpha(0f);

		// SetUpdate(true) runs on unscaled time, unaffected by Time.timeScale. Callbacks with no
		// interval between them fire on the same step.
		return DOTween.Sequence().SetUpdate(true)
			.SetId(IntroCutsceneTween)
			.AppendCallback(()=> {
				Music.Play(Clips.TownD, true);
			})
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroJoyAmbient, 0f);
			})
			.AppendCallback(() => {
				Sounds.Fade(Sfx.IntroJoyAmbient, 1f, 1.5f*TimeMod);
			})
			.AppendCallback(()=> {
				NextImage(3f);
			})
			.AppendInterval(3.52f)
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroShadow);
			})
			.AppendCallback(() => {
				ScreenShakeIn(2f, 1.5f, 20);
			})
			.AppendCallback(() => {
				NextImage(1f);
			})
			.AppendInterval(TimeMod)
			.AppendCallback(() => {
				NextImage(1f);
			})
			.AppendInterval(TimeMod)
			.AppendCallback(() => {
				ScreenShake(2f, 1.5f, 20);
			})
			.AppendCallback(() => {
				NextImage(1f);
			})
			.AppendInterval(1.9f *TimeMod)
			.AppendCallback(()=> {
				NextImage(0.5f);
			})
			.AppendInterval(1.5f*TimeMod)
			.AppendCallback(()=> {
				Sounds.Play(Sfx.ExplosionLoad);
			})
			.AppendCallback(() => {
				ScreenShakeIn(1.85f, 2f, 50);
			})
			.AppendCallback(() => {
				NextImage(1.2f);
			})
			.AppendInterval(1.85f* TimeMod)
			.AppendCallback(() => {
				ScreenShake(1.5f, 40, 50);
			})
			.AppendCallback(() => {
				ScreenPunch(1.4f, 1.25f);
			})
			.AppendCallback(() => {
				Music.Play(Clips.Junkyard, true);
			})
			.AppendCallback(()=> {
				Sounds.Stop(Sfx.IntroJoyAmbient);
			})
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroHeavyAmbient);
			})
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroCrystalShock);
			})
			.AppendCallback(() => {
				Sounds.Play(Sfx.ExplosionBossCrystal,0.25f,0.8f,0.25f);
			})
			.AppendCallback(() => {
				NextImage(0.1f);
			})
			.AppendInterval(3f * TimeMod)
			.AppendCallback(() => {
				NextImage(1.5f);
			})
			.AppendInterval(4f * TimeMod)
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroDungeonEmergeLow);
			})
			.AppendCallback(() => {
				NextImage(1f);
			})
			.AppendInterval(2f * TimeMod)
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroDungeonEmergeSmall);
			})
			.AppendCallback(() => {
				ScreenShake(1f, 7, 40);
			})
			.AppendCallback(() => {
				NextImage(0.8f);
			})
			.AppendInterval(2f * TimeMod)
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroDungeonEmergeBig);
			})
			.AppendCallback(() => {
				ScreenShake(1f, 12, 40);
			})
			.AppendCallback(() => {
				NextImage(0.8f);
			})
			.AppendInterval(TimeMod)
			.AppendCallback(() => {
				ScreenShakeIn(1.6f,4f, 50);
			})
			.AppendInterval(1.6f * TimeMod)
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroEnemyEmerge);
			})
			.AppendCallback(() => {
				Sounds.Play(Sfx.IntroShadow);
			})
			.AppendCallback(() => {
				ScreenShake(2f, 35, 30);
			})
			.AppendCallback(() => {
				ScreenPunch(1.4f, 1.25f);
			})
			.AppendCallback(() => {
				NextImage(0.25f);
			})
			.AppendInterval(4f * TimeMod)
			.Append(canvas.DOFade(0f, 3f * TimeMod))
			.Join(Fx.ScreenBlack(1f, 3f * TimeMod))
			.AppendCallback(End);
	}

    private void End()
	{
		IsRunning = false;
		Fx.ScreenBlack(0f, 2f);
		UIManager.Background.Close();
		UIManager.HUD.Activate();
		// Runs while the object is still active, before it is switched off.
		OnComplete?.Invoke();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Advances through sceneImages in order, so the array needs at least as many sprites as Begin
	/// makes NextImage calls (twelve, reaching index 11). After the first call, the previous sprite
	/// is put on imageTop at full alpha and faded out over the new sprite on imageBot, giving a
	/// crossfade.
	/// </summary>
	private void NextImage(float duration = 2f)
	{
		// Stops the earlier top fade where it is, without jumping it to its end, so the new fade
		// starts from the reset alpha.
		DOTween.Kill(FadeImageTop, false);

		indexImg++;

		// Begin sets indexImg to -1, so the first call lands on 0. There is no earlier image then,
		// and the bottom image fades in from transparent instead.
		if (indexImg > 0)	
		{
			imageTop.sprite = sceneImages[indexImg - 1];
			imageTop.SetAlpha(1);
		}
		else
		{
			imageBot.DOFade(1f, duration* TimeMod).SetUpdate(true)
				.SetEase(Ease.Linear);
		}

		imageBot.sprite = sceneImages[indexImg];
		imageTop.DOFade(0f, duration* TimeMod).SetUpdate(true)
			.SetEase(Ease.Linear).SetId(FadeImageTop);
	}

	private void ScreenPunch(float scale, float duration)
	{
		// From() starts at the given scale and eases back to the current scale.
		transform.DOScale(scale, duration)
			.From().SetEase(FxData.Curve.Smooth).SetUpdate(true);
	}

	private void ScreenShake(float duration, float strength, int vibration = 20)
	{
		imageBot.rectTransform.DOKill();
		// Recentres before shaking, so an interrupted shake leaves no offset behind.
		imageBot.rectTransform.localPosition = Vector3.zero;

		imageBot.rectTransform.DOShakePosition(duration * TimeMod, strength, vibration, 90f, false, true)
			.SetUpdate(true);
	}

	private void ScreenShakeIn(float duration, float strength, int vibration = 20)
	{
		imageBot.rectTransform.DOKill();
		imageBot.rectTransform.localPosition = Vector3.zero;

		imageBot.rectTransform.DOShakePositionIn(duration * TimeMod, strength, vibration, 10, false)
			.SetUpdate(true);
	}

	private void Skip()
	{
		// Alpha drops below 1 once the closing fade starts, so a skip during that fade does
		// nothing and End runs only once.
		if (IsRunning && canvas.alpha == 1)
		{
			DOTween.Kill(IntroCutsceneTween);
			canvas.DOFade(0, 3f * TimeMod).SetUpdate(true);
			Fx.ScreenBlack(1f, 3f * TimeMod).OnComplete(End);
		}
	}
}
