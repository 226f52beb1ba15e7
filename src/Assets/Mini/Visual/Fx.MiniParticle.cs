/*
 * Spawns pooled debris pieces at a transform. The tag picks the pool, with blocks inside a dungeon
 * using a separate pool. Each piece gets a random mesh index plus explosion and bounce strengths
 * scaled by size.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;

public partial class Fx
{
    public static Dictionary<string, Pool<MiniParticle>> MiniParticlesPools;

    public static Pool<MiniParticle> DebrisShip { get; private set; }

    public static void MiniParticleDebris(Transform transform, int nb, int size, float overrideCoefExplo = -1, float overrideCoefBounce = -1)
    {
        size = Mathf.Max(size, 1);
        string poolKey = transform.tag == "Block" && LocationManager.InDungeon ? "BlockDungeon" : transform.tag;

        // Tags with no pool produce no debris.
        if (MiniParticlesPools.ContainsKey(poolKey))
        {
            for (int i = 0; i < nb; i++)
            {
                int mesh = Mathf.Clamp(Random.Range(0, size + 1), 0, 3);
                // Size 1 gives a base of 0.6 + 1/6, about 0.77. An override of -1 keeps this base.
                float coefBase = 0.6f + (size / 6f);
                float coefExplo = overrideCoefExplo != -1 ? overrideCoefExplo : coefBase;
                float coefBounce = overrideCoefBounce != -1 ? overrideCoefBounce : coefBase;
                MiniParticlesPools[poolKey].Draw().Pop(transform.position, coefExplo, coefBounce, mesh);
            }
        }
    }
}
