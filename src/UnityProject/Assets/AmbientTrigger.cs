/*
 * Entering this 2D trigger switches the ambient particles, starts the ambient sounds for the set
 * biome, or both, depending on the two flags.
 */
using UnityEngine;

public class AmbientTrigger : MonoBehaviour
{
    [SerializeField] Biome biome;
    [SerializeField] bool triggerAmbientParticle;
    [SerializeField] bool triggerAmbientSfx;

    void UpdateName()
    {
        gameObject.name = "Ambient" + biome;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (triggerAmbientParticle)
            ParticlesAmbientManager.Instance.Set(biome);
        if (triggerAmbientSfx)
            AmbientSfx.Play(biome);
    }
}
