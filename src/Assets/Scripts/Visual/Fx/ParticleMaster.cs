/*
 * Plays pooled particle effects by id. Init loads a prefab for each Particles enum name found
 * under Resources/Particles. Play initializes on first use, takes the next instance in a ring of
 * up to eight per id, places it and restarts it, either now or after a delay. Ids without a prefab
 * get an empty ParticleSystem, and SleepAll stops and clears the pooled instances without
 * destroying them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the one-shot particles of the game by id (the Particles enum or its string),
/// from the prefabs in Resources/Particles, reusing a few instances per id.
/// </summary>
public static class ParticleMaster
{
    private const string Folder = "Particles/";
    /// <summary>
    /// The ninth Play of an id reuses the first instance, cutting it off if it is still playing.
    /// </summary>
    private const int InstancesPerId = 8;

    private static Dictionary<string, ParticleSystem> prefabs;
    private static Dictionary<string, List<ParticleSystem>> instances;
    private static Dictionary<string, int> nextIndex;
    private static Transform container;

    public static void Init()
    {
        prefabs = new Dictionary<string, ParticleSystem>();
        instances = new Dictionary<string, List<ParticleSystem>>();
        nextIndex = new Dictionary<string, int>();

        container = new GameObject("ParticleMaster").transform;
        UnityEngine.Object.DontDestroyOnLoad(container.gameObject);

        foreach (string id in Enum.GetNames(typeof(Particles)))
        {
            ParticleSystem prefab = Resources.Load<ParticleSystem>(Folder + id);
            if (prefab != null)
                prefabs.Add(id, prefab);
        }
    }

    public static bool Has(string id)
    {
        return prefabs != null && prefabs.ContainsKey(id);
    }

    public static ParticleSystem Play<T>(T id, Vector3 position, float delay = 0f, string suffix = "") where T : Enum
    {
        return Play(id.ToString(), position, delay, suffix);
    }

    public static ParticleSystem Play(string id, Vector3 position, float delay = 0f, string suffix = "")
    {
        if (prefabs == null || container == null)
            Init();

        // The suffix is part of the pool key, so id X with suffix Y uses pool and prefab XY, and
        // XY has a prefab only if it is itself a Particles name.
        id += suffix;
        ParticleSystem particle = Draw(id);
        particle.transform.position = position;
        particle.transform.localScale = Vector3.one;

        // With ignoreTimeScale false, the delay runs in scaled time; the instance is placed now
        // and restarted only after the delay.
        if (delay > 0)
            DOVirtual.DelayedCall(delay, () => Restart(particle), false);
        else
            Restart(particle);

        return particle;
    }

    /// <summary>
    /// Stops and clears every particle played.
    /// </summary>
    public static void SleepAll()
    {
        if (instances == null || container == null)
            return;

        foreach (List<ParticleSystem> list in instances.Values)
        {
            foreach (ParticleSystem particle in list)
            {
                if (particle == null)
                    continue;
                particle.Stop();
                particle.Clear();
            }
        }
    }

    private static ParticleSystem Draw(string id)
    {
        if (!instances.TryGetValue(id, out List<ParticleSystem> list))
        {
            list = new List<ParticleSystem>();
            instances.Add(id, list);
            nextIndex.Add(id, 0);
        }

        int index = nextIndex[id];
        // Indexes run from 0 to 7 and then wrap back to 0.
        nextIndex[id] = (index + 1) % InstancesPerId;

        // An instance that Unity destroyed compares equal to null and is rebuilt in its slot.
        if (index < list.Count && list[index] != null)
            return list[index];

        ParticleSystem particle = prefabs.ContainsKey(id)
            ? UnityEngine.Object.Instantiate(prefabs[id], container)
            : new GameObject(id).AddComponent<ParticleSystem>();
        particle.name = id;
        // Needed for the empty fallback object; a prefab instance is already under the container.
        particle.transform.SetParent(container);

        if (index < list.Count)
            list[index] = particle;
        else
            list.Add(particle);

        return particle;
    }

    private static void Restart(ParticleSystem particle)
    {
        if (particle == null)
            return;
        // Stop and Clear come first so a reused instance starts over instead of continuing.
        particle.Stop();
        particle.Clear();
        particle.Play();
    }
}
