/*
 * Drives a HingeJoint2D motor with an animation curve that loops over curveDuration, so a tentacle
 * swings between -forceMax and forceMax. The joint can be briefly disabled on enable so it
 * re-initializes.
 */
using DG.Tweening;
using UnityEngine;

public class Tentacle : MonoBehaviour {

    [SerializeField] private AnimationCurve curve;
    [SerializeField] private float curveDuration;
    [SerializeField] private float forceMax;
    [SerializeField] private bool forceRenabled;

    HingeJoint2D joint;

    private void Awake() {
        joint = GetComponent<HingeJoint2D>();
    }

    private void OnEnable() {
        // Re-enables the joint 0.25 seconds after it is disabled. The delayed call is tagged with
        // Fx.ToKillOnLoad so it can be killed on load.
        if(forceRenabled) {
            Debug.Log(name + " forceRenabled");
            joint.enabled = false;
            DOVirtual.DelayedCall(0.25f, () => {
                joint.enabled = true;
            }, true).SetId(Fx.ToKillOnLoad);
        }
    }
    float curveProgress = 0f;
    // Update is called once per frame
    void Update() {
        if(!joint.useLimits) {
            joint.useLimits = true;
        }
        JointMotor2D motor = joint.motor;
        // Samples the curve at the current progress. The progress wraps to 0 after passing
        // curveDuration, so the motion repeats.
        motor.motorSpeed = curve.Get(curveProgress, curveDuration, forceMax, -forceMax);
        joint.motor = motor;
        curveProgress += SGTime.DeltaTime;
        if(curveProgress > curveDuration) {
            curveProgress = 0;
        }
    }
}
