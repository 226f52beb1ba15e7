/*
 * Rotates an object toward directions at a speed scaled by SpeedCoef. It can clamp the local Z
 * angle, and on request it keeps rolling averages of its recent turning and movement. Both
 * rotation and sampling pause outside the game or while the owning ship is stunned.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rotable : MonoBehaviour
{
	[SerializeField, Range(0f, 20f)] protected float rotateSpeed;
	[SerializeField] private Couple angleLimits;

	/// <summary>
	/// This is the inspector speed, which ResetSpeed restores after SetRotateSpeed changes.
	/// </summary>
	private float rotateSpeedOrigin;

	protected Rigidbody2D rigid;
	private ShipBehaviour ship;
	private bool trackVelocity;
	private Vector3 previousPos;
	private float previousAngle;
	private float timeStamp;
	private float smoothDeltaLength;
	private List<float> anglesTemp = new List<float>();
	private List<float> velocityTemp = new List<float>();

	public float SmoothDeltaAngle { get; private set; }
	public float SmoothDeltaVelocity { get; private set; }
	public float SpeedCoef { get; set; }

	private bool shouldNotUpdate
	{
		get
		{
			return !GameManager.InGame || (ship != null && ship.Status != null && ship.Status.Stunned);
		}
	}

	protected virtual void Awake()
	{
		SpeedCoef = 1f;
		rotateSpeedOrigin = rotateSpeed;
		ship = GetComponent<ShipBehaviour>();
		rigid = GetComponent<Rigidbody2D>();
	}

	public Vector2 Direction
	{
		get { return Maths.AngleToVector(transform.eulerAngles.z); }
		set { SetAngle(Maths.VectorToAngle(value)); }
	}

	public void RotateTowards(Vector2 direction, float offset = 0)
	{
		if (shouldNotUpdate)
		{
			return;
		}

		// LerpAngle closes this fraction of the remaining gap each frame. For example, speed 10,
		// coef 1 and a 0.016 s smoothed delta turn it 16% of the way.
		SetAngle(Mathf.LerpAngle(transform.eulerAngles.z, Maths.VectorToAngle(direction) + offset, rotateSpeed * SpeedCoef * SGTime.DeltaSmooth));
	}

	private void SetAngle(float angle)
	{
		// Without a rigidbody, or when rigidbody rotation is frozen, the transform is set
		// directly; otherwise the physics body is rotated.
		if (rigid == null || rigid.freezeRotation)
		{
			transform.SetLocalEulerZ(angle);
		}
		else
		{
			rigid.MoveRotation(angle);
		}

		if (angleLimits.Min != 0 || angleLimits.Max != 0)
		{
			// A negative Min switches to a -180..180 range, so for example 350 becomes -10 and
			// fits inside limits of -30..30. A Min and Max both at 0 disable clamping.
			float z = angleLimits.Min < 0 ? Mathf.DeltaAngle(0, transform.localEulerAngles.z) : transform.localEulerAngles.z;
			transform.SetLocalEulerZ(Mathf.Clamp(z, angleLimits.Min, angleLimits.Max));
		}
	}

	public void ResetSpeed()
	{
		rotateSpeed = rotateSpeedOrigin;
	}

	public void SetRotateSpeed(float value)
	{
		rotateSpeed = value;
	}

	public void TrackVelocity(float smoothDeltaLength)
	{
		trackVelocity = true;
		this.smoothDeltaLength = smoothDeltaLength;
	}

	protected virtual void Update()
	{
		if(shouldNotUpdate)
		{
			return;
		}

		if (!trackVelocity)
		{
			// Without TrackVelocity, the component turns itself off on its first active frame, and
			// only a later TrackVelocity call plus re-enabling brings sampling back.
			enabled = false;
			return;
		}

		if (Time.time - timeStamp > 0.02f)
		{
			// Samples are taken at most every 0.02 s. Each sample is the change since the previous
			// frame, because the previous values are updated every frame. Movement is stored as
			// squared distance.
			timeStamp = Time.time;

			// angles
			anglesTemp.Add(Mathf.DeltaAngle(transform.eulerAngles.z, previousAngle));

			// velocity
			velocityTemp.Add((transform.position - previousPos).sqrMagnitude);

			// only keep values within smoothDeltaLength
			if (anglesTemp.Count > smoothDeltaLength)
			{
				// Both lists are trimmed together so they stay the same length, at most
				// smoothDeltaLength entries.
				anglesTemp.RemoveAt(0);
				velocityTemp.RemoveAt(0);
			}
		}

		// smooth angles
		SmoothDeltaAngle = 0;

		foreach (var angle in anglesTemp)
		{
			SmoothDeltaAngle += angle;
		}

		// smooth velocity
		SmoothDeltaVelocity = 0;

		foreach (var item in velocityTemp)
		{
			SmoothDeltaVelocity += item;
		}

		// Dividing by smoothDeltaLength rather than the sample count keeps averages low until the
		// buffer fills. For example, 2 samples with length 5 give their sum over 5.
		SmoothDeltaVelocity /= smoothDeltaLength;
		SmoothDeltaAngle /= smoothDeltaLength;

		previousPos = transform.position;
		previousAngle = transform.eulerAngles.z;
	}
}
