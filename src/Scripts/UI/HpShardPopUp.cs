/*
 * Plays the pickup animation for an HP shard. The icon first shows the previous shard count and
 * then flashes to the new count. With fewer than four shards it then fades out; on the fourth it
 * flashes, shakes, becomes the full sprite and flies to a fixed anchor while fading. Show returns
 * the DOTween sequence, which runs on unscaled time, so callers can chain or wait on it.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;

public class HpShardPopUp : MonoBehaviour
{
	[SerializeField]
	private Sprite[] steps = default;

	private UIElement iconElement;
	private Image icon;

	private ParticleSystem particleNewShard;
	private ParticleSystem particleNewHp;
	private ParticleSystem particleShine;

	private void Awake()
	{
		particleNewShard = gameObject.GetComponentNamed<ParticleSystem>("ParticleNewShard", true);
		particleNewHp = gameObject.GetComponentNamed<ParticleSystem>("ParticleNewHp", true);
		particleShine = gameObject.GetComponentNamed<ParticleSystem>("ParticleShine", true);

		icon = GetComponentInChildren<Image>();
		iconElement = icon.GetComponent<UIElement>();
		// Starts invisible; Show fades it in.
		icon.SetAlpha(0);
	}

	public Sequence Show()
	{
		iconElement.ResetToOrigin(true);

		// Previous count: with Hp 6, (6-1)%4 gives index 1. Hp must be at least 1, because a
		// negative remainder would give an index below zero.
		icon.sprite = steps[((PlayerStats.Hp - 1)) % 4];

		icon.material.SetFloat("_FlashIntensity",0);

		int nbShard = (PlayerStats.Hp % 4);
		// A multiple of 4 means a full set, so Hp 8 gives 4. steps therefore needs at least six
		// sprites, and index 5 is the completed icon.
		nbShard = nbShard == 0 ? 4 : nbShard;

		particleShine.Play();

		var shardAppearDuration = 1f;

		var seq = DOTween.Sequence().SetUpdate(true)
		.Append(icon.DOFade(1f, shardAppearDuration))
		.Join(icon.transform.DOScale(1.5f, shardAppearDuration))
		.AppendInterval(0.35f)
		.Append(icon.material.DOFlashIntensity(0.2f, 0.1f))
		.AppendCallback(() =>
			{
				icon.sprite = steps[nbShard];
				Sounds.Play(Sfx.PickupHpNewShard);
				particleNewShard.Play();

			})
		.Append(icon.material.DOFlashIntensity(0f, 0.1f))
		.Append(icon.transform.DOScale(1.6f, 0.05f).SetEase(Ease.OutCirc))
		.Append(
			icon.transform.DOScale(1.5f, 0.35f).SetEase(FxData.UI.SlideOutBack)
			)
			.AppendInterval(0.8f);

		// For an unfinished set, stop the shine and fade out, skipping the completion stage.
		if(nbShard < 4)
		{
			seq.AppendCallback(()=>particleShine.Stop())
			.Append(icon.DOFade(0f, 0.5f).SetEase(Ease.InCubic));

			return seq;
		}

		//shard complete, collapse and new icon

		seq.AppendCallback(() =>{Sounds.Play(Sfx.ExplosionLoad);Sounds.Play(Sfx.StatsPointTransmuation);})
		.Append(icon.material.DOFlashIntensity(0.25f, 1f))
		.Join(icon.transform.DOShakePositionIn(1f, 3f, 100,10))
			.AppendCallback(()=>
			{
				icon.sprite = steps[5];
				particleNewHp.Play();
				Fx.ScreenWhitePulse(0.6f, 0.4f, Ease.InSine, Ease.OutSine);
				Sounds.Play(Sfx.PickupHpNewShard);
				Sounds.Play(Sfx.PickupHpNewShard, 1f, 1.8f);
				Sounds.Play(Sfx.PickupHpNewCrystal, 1f, 2);
			})
		.Append(
			icon.transform.DOScale(1.6f, 0.05f).SetEase(Ease.OutCirc))
			.Append(icon.transform.DOScale(1f, 0.3f).SetEase(FxData.UI.SlideOutBack))
			.Append(icon.rectTransform.DOAnchorPos(new Vector3(-632f, 445f), 1f).SetEase(Ease.InBack))
			.Join(icon.DOFade(0, 1f).SetEase(Ease.InExpo))
			.AppendCallback(() =>
			{
				particleShine.Stop();
				Sounds.Play(Sfx.PickupInteraction);
			});

		return seq;
	}
}
