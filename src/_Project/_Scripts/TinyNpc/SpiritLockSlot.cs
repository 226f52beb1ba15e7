/*
 * One slot of a spirit lock: it shows its sprite with pickup sounds when its spirit is present,
 * otherwise it plays a missing cue.
 */
using UnityEngine;

public class SpiritLockSlot : MonoBehaviour
{
    [SerializeField] private ParticleSystem particleActivate;
    [SerializeField] private ParticleSystem particleMissing;
    [SerializeField] private SpriteRenderer spriteActive;
    public SpriteRenderer SpriteActive => spriteActive;

    public void CheckActive(bool active, int index)
    {
        if (active)
        {
            spriteActive.enabled = true;
            particleActivate.Play();
            Sounds.Play(Sfx.PickupInteraction);
            // The last argument grows by 1/8 per slot index: 0.7 at index 0 and 1.2 at index 4.
            Sounds.Play3D(Sfx.PickupHpNewShard, transform, 0.5f, 0.7f + (index/8f));
        }
        else
        {
            Sounds.Play(Sfx.SomethingMissing);
            particleMissing.Play();
        }
    }
}
