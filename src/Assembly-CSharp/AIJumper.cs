/*
 * Plays an enemy's jump as a DOTween sequence on its Tweenable child and handles the landing.
 * StartAction disables the hit collider, puts the physics collider on a block-only layer and draws
 * the enemy on a top sorting layer, then the sequence rises and falls; Land calls StopAction to
 * undo these and picks water or ground effects. The tween id is unique per instance, so killing it
 * touches only this jumper.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

//Jumper
public class AIJumper : MiniBehaviour, IPatternable
{
	private Collider2D surfaceSensor;

	public AIJumperData Data { get; set; }
	public bool Activated { get; set; }
	public Enemy Enemy { get; private set; }

	private string TweenJump
	{
		get { return "AIJump" + GetInstanceID(); }
	}
	public bool OnWater
	{
		// Landing counts as on water when the SurfaceSensor collider touches any layer in the mask
		// passed here.
		get { return Physics2D.IsTouchingLayers(surfaceSensor, 16); }
	}

	protected override void Awake()
	{
		base.Awake();

		surfaceSensor = gameObject.GetComponentNamed<Collider2D>("SurfaceSensor");
		Enemy = GetComponent<Enemy>();
	}
	protected override void OnGameStateLoaded()
	{
		InitState();
	}
	protected override void OnPlayerRestored()
	{
		InitState();
	}
	/// <summary>
	/// Resets the Tweenable after a load or restore so a jump cut off mid-air does not leave the
	/// sprite scaled or offset.
	/// </summary>
	private void InitState()
	{
		DOTween.Kill(TweenJump);

		Enemy.Tweenable.localScale = Vector3.one;
		Enemy.Tweenable.SetLocalX(0);
	}
	public void Initialize()
	{
		// Shadows follow the root transform, which the jump never moves; only the Tweenable child
		// is animated.
		foreach (SpriteShadow shadow in Enemy.Shadows)
			shadow.TransformTracked = transform;
	}
	public void StartAction(float properStartTime)
	{
		Enemy.ColliderHit.enabled = false;
		Enemy.SetSortingLayer(SRSortingLayers.ShipsTop);
		Enemy.ColliderPhysic.gameObject.layer = (int)SRLayers.OnlyBlockCollision;

		//Jump
		float halfDuration = Data.JumpDuration * 0.5f;
		DOTween.Sequence()
			.SetUpdate(UpdateType.Fixed)
			.SetId(TweenJump)
			.Append(Enemy.Tweenable.DOLocalMoveX(Data.JumpHeight, halfDuration).SetEase(Ease.OutQuad))
			.Join(Enemy.Tweenable.DOScale(1.35f, halfDuration).SetEase(Ease.OutQuad))
			.Append(Enemy.Tweenable.DOLocalMoveX(0, halfDuration).SetEase(Ease.InQuad))
			.Join(Enemy.Tweenable.DOScale(1, halfDuration).SetEase(Ease.InQuad))
			.AppendCallback(Land);
	}
	private void Land()
	{
		StopAction();

		if(OnWater)
		{
			ParticleSystem particle = ParticleMaster.Play(Particles.SpitterAppear, transform.position);
			particle.SetScale(Enemy.Size);

			Sounds.Play3D(Sfx.WaterLand, transform);
		}
		else
		{
			ParticleSystem particle = ParticleMaster.Play(Particles.SmokePoof, transform.position);
			particle.SetScale(Enemy.Size * 0.8f);

			Sounds.Play3D(Sfx.JumpLand, transform);
			// Size 3 gets the large landing variant.
			Sounds.Play3D(Enemy.Size == 3 ? Sfx.BraveJumperLandLarge : Sfx.BraveJumperLand, transform);
		}
	}
	public void StopAction()
	{
		DOTween.Kill(TweenJump);

		Enemy.ColliderPhysic.gameObject.layer = (int)SRLayers.EnemySolid;
		Enemy.SetSortingLayer(SRSortingLayers.Enemy);
		Enemy.ColliderHit.enabled = true;
	}
}
