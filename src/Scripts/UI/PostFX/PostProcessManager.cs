/*
 * Exposes one Volume's post-processing overrides through static fields, plus static helpers that
 * tween them with DOTween. Awake on the object holding the Volume fills the fields, so it must run
 * before any helper is called. Helpers start one or more tweens on override parameters and return
 * the last one, while the other tweens run on their own. Every tweening helper defaults to
 * unscaled time, so effects keep moving while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using DG.Tweening;

public class PostProcessManager : MonoBehaviour
{
	/// <summary>
	/// These are static, so if more than one instance exists, the last Awake to run decides which
	/// Volume these fields point to.
	/// </summary>
	public static Volume volume;
	public static Bloom bloom;
	public static Vignette vignette;
	public static LensDistortion lensDist;
	public static WhiteBalance whiteBalance;
	public static ColorAdjustments colorAdjust;
	public static ChromaticAberration chromaticAb;
	public static ShadowsMidtonesHighlights shadowHighlight;

	void Awake()
	{
		volume = GetComponent<Volume>();
		volume.profile.TryGet(out bloom);
		volume.profile.TryGet(out lensDist);
		volume.profile.TryGet(out vignette);
		volume.profile.TryGet(out colorAdjust);
		volume.profile.TryGet(out chromaticAb);
		volume.profile.TryGet(out whiteBalance);
		volume.profile.TryGet(out shadowHighlight);
	}

	public static void Disable()
	{
		volume.enabled = false;
	}

	public static void Enable()
	{
		volume.enabled = true;
	}

	public static Tweener ShadowHighlight(float duration, Vector4 shadow, Vector4 midtone, Vector4 highlight, bool unscaledTime = true)
	{
		DOTween.To(() => shadowHighlight.shadows.value,
			(x) => shadowHighlight.shadows.value = x, shadow, duration)
			.SetUpdate(unscaledTime);

		DOTween.To(() => shadowHighlight.midtones.value,
			(x) => shadowHighlight.midtones.value = x, midtone, duration)
			.SetUpdate(unscaledTime);

		return DOTween.To(() => shadowHighlight.highlights.value,
			(x) => shadowHighlight.highlights.value = x, highlight, duration)
			.SetUpdate(unscaledTime);
	}

	/// <summary>
	/// Leaving smoothness at -1 skips its tween, so -1 can never be a target. Leaving color equal
	/// to default(Color), which is transparent black, skips it too, so transparent black can't be a
	/// target either.
	/// </summary>
	public static Tweener Vignette(float duration, float intensity, float smoothness = -1, Color color = default(Color), bool unscaledTime = true)
	{
		if (color != default(Color))
		{
			DOTween.To(() => vignette.color.value,
				(x) => vignette.color.value = x, color, duration)
				.SetUpdate(unscaledTime);
		}

		if (smoothness != -1)
		{
			DOTween.To(() => vignette.smoothness.value,
				(x) => vignette.smoothness.value = x, smoothness, duration)
				.SetUpdate(unscaledTime);
		}

		return DOTween.To(() => vignette.intensity.value,
			(x) => vignette.intensity.value = x, intensity, duration)
			.SetUpdate(unscaledTime);
	}

	public static Tweener ColorAdjustements(float duration, float postExposure, float contrast = -1, float saturation = -1, bool unscaledTime = true)
	{
		// Tweens here are tagged with their parameter objects as ids. Killing by those ids first
		// stops earlier ColorAdjustements tweens, so repeated calls don't fight. A contrast or
		// saturation skipped with -1 is still stopped where it stands.
		DOTween.Kill(colorAdjust.contrast);
		DOTween.Kill(colorAdjust.postExposure);
		DOTween.Kill(colorAdjust.saturation);

		if (contrast != -1)
		{
			DOTween.To(() => colorAdjust.contrast.value,
				(x) => colorAdjust.contrast.value = x, contrast, duration)
				.SetUpdate(unscaledTime).SetId(colorAdjust.contrast);
		}

		if (saturation != -1)
		{
			DOTween.To(() => colorAdjust.saturation.value,
				(x) => colorAdjust.saturation.value = x, saturation, duration)
				.SetUpdate(unscaledTime).SetId(colorAdjust.saturation);
		}

		return DOTween.To(() => colorAdjust.postExposure.value,
			(x) => colorAdjust.postExposure.value = x, postExposure, duration)
			.SetUpdate(unscaledTime).SetId(colorAdjust.postExposure);
	}


	/// <summary>
	/// Stores the choice and then applies it by switching the override's active flag, with no
	/// tween.
	/// </summary>
	public static void SetSettingLensDist(bool active)
	{
		UserSettingsData.LensDistorsion = active;
		UpdateLensDistorsion();
	}

	public static void UpdateLensDistorsion()
	{
		lensDist.active = UserSettingsData.LensDistorsion;
	}

	public static Tweener WhiteBalance(float duration, float temperature, float tint, bool unscaledTime = true)
	{
		// Each tween uses the same parameter-as-id scheme as ColorAdjustements.
		DOTween.Kill(whiteBalance.tint);
		DOTween.Kill(whiteBalance.temperature);

		DOTween.To(() => whiteBalance.tint.value,
			(x) => whiteBalance.tint.value = x, tint, duration)
			.SetUpdate(unscaledTime).SetId(whiteBalance.tint);

		return DOTween.To(() => whiteBalance.temperature.value,
			(x) => whiteBalance.temperature.value = x, temperature, duration)
			.SetUpdate(unscaledTime).SetId(whiteBalance.temperature);
	}

	public static Tweener ChromaticAb(float intensity, float duration, bool unscaledTime = true)
	{
		DOTween.Kill(chromaticAb.intensity);

		return DOTween.To(() => chromaticAb.intensity.value,
			(x) => chromaticAb.intensity.value = x, intensity, duration)
			.SetUpdate(unscaledTime).SetId(chromaticAb.intensity);
	}

	/// <summary>
	/// Returns the rising tween. When it completes, a second ChromaticAb call tweens intensity back
	/// to 0 over durationOut.
	/// </summary>
	public static Tweener ChromaticAbPulse(float intensity, float durationIn, float durationOut, bool unscaledTime = true)
	{
		return ChromaticAb(intensity, durationIn, unscaledTime).OnComplete(() => ChromaticAb(0, durationOut, unscaledTime));
	}


	public static Tweener Bloom(float intensity, float duration, float threshold = -1, bool unscaledTime = true)
	{
		// The eases are chosen by direction. For a rise to a higher intensity, intensity uses
		// InSine and threshold uses OutSine. Otherwise the two are swapped, and an equal intensity
		// counts as not rising.
		bool bloomExplodes = intensity > bloom.intensity.value;
		Ease inEase = bloomExplodes ? Ease.OutSine : Ease.InSine;
		Ease outEase = bloomExplodes ? Ease.InSine : Ease.OutSine;

		if (threshold != -1)
		{
			DOTween.To(() => bloom.threshold.value,
				(x) => bloom.threshold.value = x, threshold, duration)
				.SetEase(inEase)
				.SetUpdate(unscaledTime);
		}

		return DOTween.To(() => bloom.intensity.value,
			(x) => bloom.intensity.value = x, intensity, duration)
			.SetEase(outEase)
			.SetUpdate(unscaledTime);
	}

	public static Tweener BloomPulse(float intensity, float duration, float threshold = -1, bool unscaledTime = true)
	{
		// The intensity is scaled by the user setting, so intensity 4 with ScreenFlash 0.5 gives
		// 2. That value is reached in half the duration, and the other half is passed to
		// Fx.BloomToBiomeSettings.
		intensity *= UserSettingsData.ScreenFlash;
		return Bloom(intensity, duration * 0.5f, threshold, unscaledTime).OnComplete(() => Fx.BloomToBiomeSettings(duration * 0.5f));
	}

	public static void PrintShadowHighlightValues()
	{
		Debug.Log(shadowHighlight.shadows.value);
		Debug.Log(shadowHighlight.midtones.value);
		Debug.Log(shadowHighlight.highlights.value);
	}
}
