/*
 * A checkpoint becomes the current one when an object tagged Player enters its 2D trigger, unless
 * PlayerState already records this checkpoint's name as current. It then stores itself in the
 * static Current, saves its name in PlayerState and plays the activation effect. Its Location and
 * particle systems are looked up in the hierarchy on first use and cached.
 */
using UnityEngine;

/// <summary>
/// Where the player comes back after death or loading: the player activates it by flying over it.
/// </summary>
public class Checkpoint : MiniBehaviour
{
    public static Checkpoint Current { get; set; }

    private Location location;
    private ParticleSystem particleActivate;
    private ParticleSystem particleRestore;

    public Location Location
    {
        get
        {
            if (location == null)
                location = GetComponentInParent<Location>(true);
            return location;
        }
    }

    public ParticleSystem ParticleActivate
    {
        get
        {
            if (particleActivate == null)
                particleActivate = gameObject.GetComponentNamed<ParticleSystem>("ParticleActivate", true);
            if (particleActivate == null)
                particleActivate = GetComponentInChildren<ParticleSystem>(true);
            return particleActivate;
        }
    }

    public ParticleSystem ParticleRestore
    {
        get
        {
            if (particleRestore == null)
                particleRestore = gameObject.GetComponentNamed<ParticleSystem>("ParticleRestore", true);
            // With no object named ParticleRestore, restoring reuses the activation system, or the
            // first child system found.
            if (particleRestore == null)
                particleRestore = ParticleActivate;
            return particleRestore;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Checkpoints are matched by GameObject name, so re-entering the current one does nothing.
        if (!collision.CompareTag("Player") || PlayerState.CurrCheckpoint == name)
            return;

        Activate();
    }

    private void Activate()
    {
        Current = this;
        PlayerState.SetCurrentCheckpoint(name);
        Fx.CheckpointActivate(this);
    }
}
