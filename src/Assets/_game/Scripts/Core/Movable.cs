/*
 * Drives a ship's 2D motion on each physics step. It steers the Rigidbody2D velocity toward a
 * target built from Direction and the active move profile, or moves the transform directly when
 * NonPhysic is set. The profile is picked each step: boost first, then water, then base. Dash
 * applies an impulse, gated by a cooldown counter that FixedUpdate advances. Jump lowers base
 * acceleration, disables the hit collider and raises the sorting layer, and Land undoes this when
 * the view's jump tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class Movable : MonoBehaviour, IMovable
{
	[SerializeField] private MoveDataStru baseMove;
	[SerializeField] private MoveDataStru boostMove;
	[SerializeField] private TrailRenderer[] trailsBoost;
	[SerializeField] private MoveDataStru waterMove;
	[SerializeField] public float dashDuration;
	[SerializeField] public float dashCooldown;
	[SerializeField] private float boostDrag;

	private SurfaceHandler surfaceHandler;
	private ShipBehaviour ship;

	/// <summary>
	/// Drag read from the Rigidbody2D in Awake, and restored whenever the ship is neither on water
	/// nor boosting.
	/// </summary>
	private float dragOrigin;

	/// <summary>
	/// Time since the last dash. Awake starts it at dashCooldown so the first dash is available at
	/// once.
	/// </summary>
	private float dashCDCounter;

	public bool Boosting { get; set; }
	public bool Activated { get; set; }
	public bool Dashing { get; set; }
	public bool Jumping { get; set; }
	public bool OnSlope { get; set; }
	public bool NonPhysic { get; set; }
	public bool SlowModeOn { get; set; }
	public float SpeedCoef { get; set; }

	public float AccelerationOrigin { get; private set; }
	public Rigidbody2D Rigid { get; private set; }
	public TrailRenderer[] Trails { get; private set; }
	public Vector2 DashDirection { get; private set; }
	public Vector2 Direction { get; set; }
	public Vector2 Velocity
	{
		get
		{
			return Rigid.velocity;
		}
	}
	public MoveDataStru BaseMove
	{
		get { return baseMove; }
	}

	public MoveDataStru BoostMove
	{
		get { return boostMove; }
	}

	public MoveDataStru WaterMove
	{
		get { return waterMove; }
	}

	private bool onWater
	{
		get { return surfaceHandler != null && surfaceHandler.Water.IsOvering; }
	}

	private bool shouldNotUpdate
	{
		get
		{
			// When true, FixedUpdate returns early, so the dash cooldown counter stops advancing
			// too.
			return !GameManager.InGame || !Activated || SGTime.Scale == 0f || (ship != null && ship.Status != null && ship.Status.Stunned);
		}
	}
	private MoveDataStru moveData
	{
		get
		{
			// Boosting takes priority over water, so a boosting ship on water uses boostMove.
			return Boosting ? boostMove : (onWater ? waterMove : baseMove);
		}
	}

	private void Awake()
	{
		AccelerationOrigin = baseMove.acceleration;
		SpeedCoef = 1f;
		surfaceHandler = GetComponentInChildren<SurfaceHandler>();
		Rigid = GetComponent<Rigidbody2D>();
		ship = GetComponent<ShipBehaviour>();
		Trails = gameObject.GetComponentsInChildren<TrailRenderer>();
		dashCDCounter = dashCooldown;
		dragOrigin = Rigid.drag;
	}

	private void FixedUpdate()
	{
		if (shouldNotUpdate)
		{
			return;
		}

		if (!NonPhysic)
		{
			float enemyCoef = ship == null || ship.IsPlayer ? 1 : GameSettings.EnemyMovingSpeedMod;
			// Example: Direction (1,0), speedMax 8, SpeedCoef 1, player ship, slow mode on gives a
			// target of (4,0).
			Vector2 targetVelocity = Direction * moveData.speedMax * SpeedCoef * enemyCoef * (SlowModeOn ? 0.5f : 1);
			float acceleration = moveData.acceleration * SpeedCoef * Time.fixedDeltaTime;

			// With acceleration 10 and a 0.02 fixed step, t is 0.2, so velocity closes a fifth of
			// the remaining gap each step. Lerp clamps t at 1, so a large acceleration snaps
			// straight to the target.
			Rigid.velocity = Vector2.Lerp(Rigid.velocity, targetVelocity, acceleration);
			Rigid.angularVelocity = 0;
			Rigid.drag = onWater ? 0 : Boosting ? boostDrag : dragOrigin;
		}
		else
		{
			transform.position += (Vector3) Direction * moveData.speedMax * SpeedCoef * SGTime.DeltaTime;
		}

		foreach (var item in trailsBoost)
		{
			item.emitting = Boosting;
		}

		dashCDCounter += SGTime.DeltaTime;
	}

	public bool Dash()
	{
		if (Activated && dashCDCounter >= dashCooldown)
		{
			dashCDCounter = 0;
			Dashing = true;

			// The delay shrinks as SpeedCoef grows (SpeedCoef 2 halves it). The false argument
			// makes the delay follow Unity's time scale.
			DOVirtual.DelayedCall(dashDuration / SpeedCoef, () => { Dashing = false; }, false);

			Rigid.velocity = Vector2.zero;
			// With no input direction, the dash goes along the facing given by the z rotation.
			DashDirection = Direction != Vector2.zero ? Direction.normalized : Maths.AngleToVector(transform.localEulerAngles.z);
			var coef = Jumping || OnSlope ? 0.7f : 1;
			Rigid.AddForce(DashDirection.normalized * moveData.dashForce * coef, ForceMode2D.Impulse);
			return true;
		}

		return false;
	}

	public void Jump(bool withSlowMo)
	{
		Jumping = true;

		BaseMove.acceleration = 1.0f;

		ship.ColliderHit.enabled = false;
		ship.SetSortingLayer(SRSortingLayers.ShipsTop);

		ship.Rotable.SetRotateSpeed(25 * 0.080f);

		if (!Player.Powers.InSlowMo)
		{
			if (withSlowMo)
			{
				Sounds.Play(Sfx.SlowMotionIn, 0.75f);

				SGTime.SlowInOut(0.25f, 3, .120f, .2f, Ease.OutCubic, Ease.InCubic);
			}
		}
		else
		{
			Player.Instance.Rigid.velocity /= 3.52f;
			Player.View.PowerSlowOut(null);
			Player.Powers.OnEndSlowMoComplete();
		}

		Player.View.Jump(Player.Control.VelocityRatioGround).OnComplete(Land);
	}

	public void Land()
	{
		Jumping = false;
		ship.ColliderHit.enabled = true;
		ship.SetSortingLayer(SRSortingLayers.Ships);
		// Restores the value captured in Awake, undoing the 1.0 acceleration that Jump set.
		BaseMove.acceleration = AccelerationOrigin;
		ship.Rotable.ResetSpeed();

		Player.View.JumpLand();
	}

	public void SetAllTrails(bool active)
	{
		foreach (var item in Trails)
		{
			item.Clear();
			item.emitting = active;
		}
	}
}
