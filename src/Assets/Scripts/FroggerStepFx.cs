/*
 * Plays a footstep sound and particle burst for a jumping enemy. Calls alternate between left and
 * right, and the parent AIJumper's OnWater chooses water or dust.
 */
using UnityEngine;

public class FroggerStepFx : MonoBehaviour
{
    [SerializeField] private ParticleSystem stepWaterL, stepWaterR, stepDustL, stepDustR;

    private bool stepLeft;
    private AIJumper jumper;

    private void Awake()
    {
        jumper = GetComponentInParent<AIJumper>();
    }


    public void WalkStep()
    {
        stepLeft = !stepLeft;
        // A size 3 enemy on water plays "FroggerBigStepWater"; any other size on land plays
        // "FroggerStep".
        Sounds.Play3D("Frogger" + (jumper.Enemy.Size == 3 ? "Big" : "") + "Step" + (jumper.OnWater ? "Water" : ""), transform);

        if (jumper.OnWater)
        {
            if (stepLeft)
                stepWaterL.Play();
            else
                stepWaterR.Play();
        }
        else
        {
            if (stepLeft)
                stepDustL.Play();
            else
                stepDustR.Play();
        }
    }
}
