/*
 * Keeps one object pool per bullet or bomb prefab, keyed by the prefab itself. Awake clears the
 * static maps, and a coroutine then creates every pool and pre-warms them one after another,
 * yielding on each. Get throws if a prefab has no pool, so the pools must exist before any bullet
 * is loaded. The remaining methods go through all pools to destroy enemy bullets or recycle
 * everything.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmissionPools : MonoBehaviour
{
    public static Dictionary<Bullet, Pool<Bullet>> BulletPools = new Dictionary<Bullet, Pool<Bullet>>();
    
    static Dictionary<Bomb, Pool<Bomb>> bombPools = new Dictionary<Bomb, Pool<Bomb>>(); 

    void Awake()
    {
        int nbBomb = 10;
        int nbBulletEnemy = 1000;
        int nbBulletPlayers = 200;

        // The maps are static, so they still hold pools from an earlier instance; without this
        // clear, the Adds below would throw on duplicate keys.
        if (BulletPools != null)
            BulletPools.Clear();
        if (bombPools != null)
            bombPools.Clear();

        StartCoroutine(InitPool(nbBulletEnemy, nbBomb, nbBulletPlayers));
    }
    IEnumerator InitPool(int nbBulletEnemy, int nbBomb, int nbBulletPlayers)
    {
        // Create Pools
        foreach (Bullet bullet in EnemyData.BulletTypes)
            BulletPools.Add(bullet, new Pool<Bullet>(bullet, bullet.name, transform));
        foreach (Bullet bullet in PlayerData.BulletTypes)
            BulletPools.Add(bullet, new Pool<Bullet>(bullet, bullet.name, transform));
        foreach (Bullet bullet in PlayerData.BulletAllyTypes)
            BulletPools.Add(bullet, new Pool<Bullet>(bullet, bullet.name, transform));
        foreach (Bomb bomb in PlayerData.BombTypes)
            bombPools.Add(bomb, new Pool<Bomb>(bomb, bomb.name, transform));

        // Instantiate them
        foreach (Bullet bullet in EnemyData.BulletTypes)
            yield return BulletPools[bullet].PreWarmPool(nbBulletEnemy);
        foreach (Bullet bullet in PlayerData.BulletTypes)
            yield return BulletPools[bullet].PreWarmPool(nbBulletPlayers);
        foreach (Bullet bullet in PlayerData.BulletAllyTypes)
            yield return BulletPools[bullet].PreWarmPool(nbBulletPlayers);
        foreach (Bomb bomb in PlayerData.BombTypes)
            yield return bombPools[bomb].PreWarmPool(nbBomb);
    }
    public static Pool<Bullet> Get(Bullet prefabKey)
    {
        return BulletPools[prefabKey];
    }
    public static Pool<Bomb> Get(Bomb prefabKey)
    {
        return bombPools[prefabKey];
    }

    public static void ExploseAIBullet()
    {
        // Pools whose prefab name lacks "Player" count as AI bullets, and only their active
        // bullets are destroyed.
        foreach (var bulletPool in BulletPools)
        {
            if (!bulletPool.Key.name.Contains("Player"))
            foreach (Bullet bullet in bulletPool.Value.Items)
            {
                if (bullet.gameObject.activeSelf)
                    bullet.GetDestroyed(null, null);
            }
        }
    }
    public static void RecycleAll()
    {
        foreach (Pool<Bullet> bulletPool in BulletPools.Values)
            bulletPool.RecycleAll();
        foreach (Pool<Bomb> bombPool in bombPools.Values)
            bombPool.RecycleAll();
    }
}
