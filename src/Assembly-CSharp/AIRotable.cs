/*
 * Rotates this enemy part once StartAction is called, by the mode in Data: Pattern moves local Z
 * from its start angle toward a target over StepDuration, through the curve when it has keys, then
 * repeats or stops. Forward faces the movable's direction, ForwardReal faces the actual movement
 * since the last frame, and Aiming faces the predicted player position plus AimOffset. Data must
 * be set before StartAction, and Update does nothing while inactive or while the enemy is stunned.
 */
using System;
using UnityEngine;

public class AIRotable : Rotable, IPatternable
{
	[SerializeField] private bool neverFreezeRotation = false;
	//Pattern
	private float startTime = 0;
	private Vector3 angleInit = Vector3.zero;
	private int angleDirection = 1;

	//At player
	private IMovable movable;
	private Vector3 previousPosition = Vector3.zero;

	private bool emptyCurve;
	private Enemy enemy;

	public AIRotableData Data { get; set; }
	public bool Activated { get; set; }
	public float Anticipation { get; set; }

	protected override void Awake()
	{
		base.Awake();

		enemy = GetComponentInParent<Enemy>();
		movable = GetComponent<IMovable>();
	}

	public void Initialize()
	{
	}
	public void StartAction(float properStartTime)
	{
		Activated = true;

		if (Data.NewRotateSpeed > 0)
			rotateSpeed = Data.NewRotateSpeed;

		switch (Data.RotateMode)
		{
			case RotateMode.Static:
				break;
			case RotateMode.Pattern:
				if(!neverFreezeRotation)
					enemy.Rigid.freezeRotation = true;

				emptyCurve = Data.PatternCurve == null || Data.PatternCurve.keys.Length == 0;
				// Random.Range(0, 2) gives 0 or 1, so times 2 minus 1 gives -1 or +1.
				angleDirection = (Data.RandomDirection ? UnityEngine.Random.Range(0, 2) * 2 - 1 : 1);
				startTime = Time.time;
				angleInit = transform.localEulerAngles;

				if (Data.SnapAngle)
					transform.Angle8();
				break;
		}
	}
	public void StopAction()
	{
		Activated = false;

		if (enemy.AIFollow != null)
			enemy.Rigid.freezeRotation = false;

		if (Data != null && Data.SnapAngle)
			transform.Angle8();
	}
	protected override void Update()
	{
		if (!Activated || enemy.Status.Stunned)
			return;

		switch (Data.RotateMode)
		{
			case RotateMode.Static:
				break;
			case RotateMode.Pattern:
				float animationLerp = Mathf.Clamp01((Time.time - startTime) / Data.StepDuration);
				// With Absolute off, a start of 30, Angle 90 and direction -1 give a target of 30
				// - 90 = -60.
				float target = (Data.Absolute ? 0 : angleInit.z) + Data.Angle * angleDirection;
				float angle = !emptyCurve ?
					ExtensionsToAnimationCurve.Get(Data.PatternCurve, animationLerp, 1, target, angleInit.z) :
					Mathf.Lerp(angleInit.z, target, animationLerp);

				// A frozen body is turned through the transform; otherwise it is turned through
				// the rigidbody.
				if (rigid.freezeRotation)
					transform.SetLocalEulerZ(angle);
				else
					rigid.MoveRotation(angle);

				if (animationLerp >= 1)
				{
					if (Data.SnapAngle)
						transform.Angle8();

					// Infinite restarts the step from the current time.
					if (Data.Infinite)
						startTime = Time.time;
					else
						StopAction();
				}
				break;
			case RotateMode.Forward:
				RotateTowards(movable.Direction, 0);
				break;
			case RotateMode.ForwardReal:
				// Movement since the last active frame; only moves longer than 0.03 units turn the
				// part.
				Vector2 dir = transform.position - previousPosition;
				if (dir.magnitude > 0.03f)
					RotateTowards(dir.normalized, 0);
				break;
			case RotateMode.Aiming:
				RotateTowards(AIHelper.AimPlayer(transform, Anticipation), Data.AimOffset);
				break;
		}

		// Saved every active frame so that ForwardReal can measure the next move.
		previousPosition = transform.position;
	}
}
