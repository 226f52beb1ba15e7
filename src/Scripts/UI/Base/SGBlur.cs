/*
 * Fades a blur overlay in and out by tweening its image's material: the tint color, _Size and
 * _Vibrancy move either back to the values read at setup or to zero and transparent black. Setup
 * runs once, from Awake or from whichever public call comes first, so the fades work even before
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class SGBlur : MonoBehaviour
{
	[SerializeField] private float duration = 0.3f;

	private Image image;
	private Material material;
	private Color tintOrigin;
	private float spacingOrigin;
	private float vibrancyOrigin;
	private bool initialized;

	public bool Enabled
	{
		get { return image.enabled; }
	}


	private void Awake()
	{
		initialize();
	}

	private void initialize()
	{
		if (initialized)
			return;

		initialized = true;
		image = GetComponent<Image>();
		// Tweens run on a private copy, so other images sharing the original material are not
		// affected.
		material = new Material(image.material);
		image.material = material;
		tintOrigin = material.GetColor("_TintColor");
		vibrancyOrigin = material.GetFloat("_Vibrancy");
		spacingOrigin = material.GetFloat("_Size");
	}

	public void FadeIn(float duration = -1)
	{
		SetEnabled(true);
		initialize();

		// The -1 default selects the serialized duration.
		if (duration == -1)
			duration = this.duration;

		image.enabled = true;
		// Stops a running fade-out first, so its OnComplete cannot later disable the overlay that
		// is fading back in.
		DOTween.Kill(material);
		material.DOColor(tintOrigin, "_TintColor", duration).SetUpdate(true);
		material.DOFloat(spacingOrigin, "_Size", duration).SetUpdate(true);
		material.DOFloat(vibrancyOrigin, "_Vibrancy", duration).SetUpdate(true);
	}

	public void FadeOut(float duration = -1)
	{
		initialize();

		if (duration == -1)
			duration = this.duration;

		DOTween.Kill(material);
		material.DOColor(SGColors.BlackAlpha0, "_TintColor", duration).SetUpdate(true);
		material.DOFloat(0, "_Size", duration).SetUpdate(true);
		// The overlay is only disabled once the fade has finished, so the fade-out stays visible.
		material.DOFloat(0, "_Vibrancy", duration).SetUpdate(true).OnComplete(() => SetEnabled(false));
	}

	public void SetEnabled(bool enabled)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(enabled);
			initialize();
			image.enabled = enabled;
		}
	}
}
