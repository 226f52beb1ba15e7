/*
 * Runs one scripted step for an enemy: each optional sound, particle, camera move, animation,
 * shake and crossfade in its data fires only when set. LocalMove holds waypoints relative to the
 * parent; each StartAction tweens the enemy to the next one, and StopAction kills the move and
 * resets the cycle to the first waypoint.
 */
using DG.Tweening;
using UnityEngine;

public class AIScriptable : MiniBehaviour, IPatternable
{
	private Enemy enemy;
	private int localMoveIndex = 0;
	
	public AIScriptableData Data { get; set; }
	public bool Activated { get; set; }

	public string LocalMoveTweenId
	{
		get { return "LocalMoveTween " + GetInstanceID(); }
	}

	protected override void Awake()
	{
		base.Awake();
		enemy = gameObject.GetComponentInParent<Enemy>();
	}
	public void Initialize()
	{
	}
	
	public void StartAction(float properStartTime)
	{
		Activated = true;

		if (Data.Sound != "")
			Sounds.Play3D(Data.Sound, transform);

		if (Data.Sound2 != "")
			Sounds.Play3D(Data.Sound2, transform);

		if (Data.Particle != "")
			ParticleMaster.Play(Data.Particle, transform.position);

		if (Data.ParticleLocal != null)
			Data.ParticleLocal.Play();

		if (Data.ParticleLocal2 != null)
			Data.ParticleLocal2.Play();

		if (Data.TravelingFocus)
			CameraManager.Instance.Traveling(transform.position, FxData.Traveling.BossAnim, null);

		if (Data.Animation != null)
			Data.Animation.DORestart();

		if (Data.ShakeIn)
			enemy.Tweenable.DOShakePositionIn(Data.ShakeInDuration, Data.ShakeInStrength, Data.ShakeInVibrato, falloff: false);

		if (Data.AnimatorAnimId != null && Data.AnimatorAnimId != "")
			enemy.Animator.CrossFade(Data.AnimatorAnimId, 0.15f);

		if (Data.EnemyAnimData != null && Data.EnemyAnimData.Animated)
			FxEnemyAnimation.DOAnim(enemy, Data.EnemyAnimData);

		if(Data.LocalMove != null && Data.LocalMove.Length > 0)
		{
			// Wraps the cycle: with 3 waypoints the calls use 0, 1 and 2, then index 3 is out of
			// range and restarts at 0.
			if(localMoveIndex < 0 || localMoveIndex > Data.LocalMove.Length - 1)
				localMoveIndex = 0;

			DoLocalMoveDataStru currentData = Data.LocalMove[localMoveIndex];
			// The waypoint is local to this object's parent and converted to world space, since
			// DOMove works in world coordinates.
			Vector2 endPos = transform.parent.TransformPoint(currentData.localPos);

			enemy.transform.DOMove(endPos, currentData.duration)
				.SetEase(currentData.ease)
				.SetId(LocalMoveTweenId)
				.OnComplete(KillVelocity);

			localMoveIndex++;
		}
	}
	/// <summary>
	/// Clears the rigidbody's motion at the end of the move so it does not keep drifting.
	/// </summary>
	private void KillVelocity()
	{
		enemy.Rigid.velocity = Vector2.zero;
		enemy.Rigid.angularVelocity = 0;
	}
	public void StopAction()
	{
		localMoveIndex = 0;
		DOTween.Kill(LocalMoveTweenId);
		Activated = false;
	}
}
