/*
 * Spawns loot crystals from the drop pools and decides when they appear. Enemy deaths go through
 * EnemyDrop, which always pays XP and, outside arenas, can add HP and super crystals. MissingHp
 * tops up HP drops so that those on screen cover the missing health. NbAliveOnScreen counts only
 * active pooled drops inside the camera view.
 */
using UnityEngine;

/// <summary>
/// This class spawns falling loot, such as the crystals dropped by enemies.
/// </summary>

public static class DropManager
{
    public static int NbAliveOnScreen(Drop.Type type)
    {
        int count = 0;

        foreach (Drop drop in Fx.DropPools[type].Active)
        {
            if (ExtensionsToCameraOrtho.Include(CameraManager.Camera, drop.transform))
            {
                count++;
            }
        }

        return count;
    }

    public static void Pop(Drop.Type type, Vector2 pos, int nb)
    {
        for (int i = 0; i < nb; i++)
        {
            // Pops with the default size 1, so every drop made here uses the size-1 visuals.
            Fx.DropPools[type].Draw().Pop(pos);
        }
    }

    public static void CrystalHp(Vector2 pos, int nb, float chance = 1f, bool onlyIfHpMissing = true)
    {
        // HP drops are skipped at full health unless onlyIfHpMissing is false, and otherwise
        // appear only when Maths.Rand is at most chance.
        if(!onlyIfHpMissing || Player.Instance.Destroyable.HpRatio<1f)
        {
            if (Maths.Rand <= chance)
            {
                Pop(Drop.Type.CrystalHp, pos, nb);
            }
        }
    }

    public static void CrystalXp(int gain, Vector2 pos, int maxSize = 4)
    {
        while (gain > 0)
        {
            // Each pass walks the sizes from smallest to largest and pops at most one crystal per
            // size that still fits; with values of, say, 1, 5, 10 and 50, a gain of 17 pops 1, 5
            // and 10, then 1 on the next pass.
            for (int size = 0; size < maxSize; size++)
            {
                int crystalValue = PlayerData.XpCrystalValue[size];

                if (gain >= crystalValue)
                {
                    gain -= crystalValue;
                    Fx.DropPools[Drop.Type.CrystalXp].Draw().Pop(pos, size);
                }
            }
        }
    }

    public static void CrystalXpEnemy(Enemy enemy)
    {
        CrystalXp(PlayerData.ComputeXpGain(enemy.Size, enemy.Level, XpSystem.Instance.Level), enemy.transform.position);
    }

    /// <summary>
    /// Spawns hp drops for the player's missing hp, if it isn't already full.
    /// </summary>
    /// <returns>true if missing hp, false otherwise.</returns>
    public static bool MissingHp(Vector2 pos)
    {
        // Don't drop, or pop if health is full
        Destroyable playerDestroyable = Player.Instance.Destroyable;
        // Missing HP is rounded to whole drops: with HpMax 5 and HpCurr 2, three are wanted, and
        // one already on screen leaves two to spawn.
        int nbToSpawn = Mathf.RoundToInt(playerDestroyable.HpMax - playerDestroyable.HpCurr);
        int nbAlive = NbAliveOnScreen(Drop.Type.CrystalHp);

        if (playerDestroyable.HpCurr == playerDestroyable.HpMax || nbAlive>=nbToSpawn)
        {
            return false;
        }

        CrystalHp(pos, nbToSpawn - nbAlive);
        return true;
    }

    public static void EnemyDrop(Enemy enemy)
    {
        CrystalXpEnemy(enemy);

        if (enemy.IsInArena == false)
        {
            CrystalHp(enemy.transform.position, 1, EnemyData.HpDropChance(enemy.Size) * (PlayerState.Modules[Modules.HpDrop] ? PlayerData.HpDropModCoefBonus : 1f));
            if(enemy is Boss == false && enemy.Size == 3)
            {
                // Only non-boss enemies of size 3 give super crystals, in tier squared: tier 2
                // gives 4 and tier 3 gives 9.
                int nb = enemy.Tier * enemy.Tier;
                Pop(Drop.Type.CrystalSuper, enemy.transform.position, nb);
            }
        }
    }
}
