using UnityEngine;

/// <summary> Set of utils and extension methods related to ParticleSystems </summary>
public static class ExtensionsToParticleSystem
{
    #region Public static methods (Simple)

    /// <summary> Plays the particle system if asked and not playing yet, stops it if not. </summary>
    public static void SetPlay(this ParticleSystem particle, bool play)
    {
        // Play is called only when the system is not already playing. Stop is called whenever play
        // is false.
        if (!play) particle.Stop();
        else if (!particle.isPlaying) particle.Play();
    }

    public static void SetPlayOnAwake(this ParticleSystem particle, bool playOnAwake)
    {
        // MainModule is a struct, so it is stored in a local before the assignment. Assigning
        // through particle.main directly does not compile.
        ParticleSystem.MainModule main = particle.main;
        main.playOnAwake = playOnAwake;
    }

    /// <summary> Sets the same local scale on every axis of the particle system. </summary>
    ///
    /// <returns> The particle system, to chain calls. </returns>
    public static ParticleSystem SetScale(this ParticleSystem particle, float scale)
    {
        particle.transform.SetScale(scale);
        return particle;
    }

    /// <summary> Sets the sorting layer and order of the renderers of the particle system and of its sub systems. </summary>
    public static void SetAllSortingLayers(this ParticleSystem particle, string sortingLayer, int sortingOrder)
    {
        // true includes inactive children, so disabled sub systems get the same sorting too.
        foreach (Renderer renderer in particle.GetComponentsInChildren<Renderer>(true))
        {
            renderer.sortingLayerName = sortingLayer;
            renderer.sortingOrder = sortingOrder;
        }
    }

    #endregion
}
