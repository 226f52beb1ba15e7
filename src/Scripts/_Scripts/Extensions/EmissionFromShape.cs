/*
 * Sets the particle emission rate in Awake to unityPerUnitCube times the volume of the shape's
 * scale, so a value of 10 with a scale of 2×3×1 gives 60.
 */
using UnityEngine;

public class EmissionFromShape : MonoBehaviour
{
    [SerializeField] private float unityPerUnitCube;

    private void Awake()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();

        ParticleSystem.EmissionModule emission = particle.emission;

        emission.rateOverTime = unityPerUnitCube * particle.shape.scale.x * particle.shape.scale.y * particle.shape.scale.z;
    }
}
