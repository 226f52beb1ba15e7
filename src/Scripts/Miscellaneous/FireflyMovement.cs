/*
 * Moves the object around its starting point in the XY plane, easing toward a moving target and
 * turning to face its direction of travel. Awake stores the origin and a random start time, and
 * Update advances that time, lerps the position, then rotates.
 */
using UnityEngine;

public class FireflyMovement : MonoBehaviour {

  [SerializeField] private float speed; // Increasing this makes the motion look like it's floating around faster
  [SerializeField] private float noiseAmount;
  [SerializeField] private float noiseFreq;
  [SerializeField] private bool reverse; // Reverses the direction it floats around
  [SerializeField] private float smoothSpeed = 1f;
  [SerializeField] private float radius; // Radius of the movement

  private Vector3 origin;
  private Vector3 previousPos;
  private float time;


  // ==================================================================


  private void Awake() {
    origin = transform.position;

    // Offsetting the start time gives each instance a different phase.
    time = Maths.Rand * 10000;
  }

  private void Update() {
    
    time += Time.deltaTime * (reverse ? -1 : 1);
    
    // The sines sum to within ±1.56, so timeMod ranges about -0.28 to 1.28. At time 0 it is about
    // 0.70.
    float timeMod = (
                       0.5f + 0.5f * (
                         Mathf.Sin(time * 0.3f)
                         + 0.30f * Mathf.Sin(2f * time + 0.8f)
                         + 0.26f * Mathf.Sin(3f * time + 0.8f)
                       )
                     );

    float amount = radius * timeMod;

    // Lerp clamps its factor, so a factor of 1 or more snaps straight to the target.
    transform.position = Vector3.Lerp(
      transform.position,
      origin + new Vector3(radius * Mathf.Cos(time * speed), amount * Mathf.Sin(time * speed), 0),
      SGTime.DeltaTime * smoothSpeed
    );

    Vector2 difference = transform.position - previousPos;

    // Below this small step the direction is unreliable, so the last rotation is kept.
    if (difference.magnitude > 0.002f)
      transform.SetEulerZ(Maths.VectorToAngle(difference.normalized));

    previousPos = transform.position;

  }
}
