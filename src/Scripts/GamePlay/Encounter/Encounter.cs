/*
 * Base of a fight zone. The player entering the trigger begins the fight, and each child enemy's
 * Destroyed event checks whether all enemies are down. Winning sets Done and, when the encounter
 * is persistent, records it in WorldState under the object's name. Game load recomputes Done and
 * restores the enemies, and player restore ends a running fight.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A group of enemies (children) fought when the player enters the zone (trigger collider),
/// done for good once they are all destroyed.
/// </summary>
public abstract class Encounter : MiniBehaviour
{
    public bool dontDeactiveMe;

    protected Enemy[] enemies;

    public Collider2D Collider { get; private set; }
    public bool Begun { get; private set; }
    public bool Done { get; protected set; }
    public bool PreventDeactivation => Begun && !Done;

    protected override void Awake()
    {
        base.Awake();

        Collider = GetComponent<Collider2D>();
        if (Collider != null)
            Collider.isTrigger = true;

        enemies = GetComponentsInChildren<Enemy>(true);
        // Each enemy needs a Destroyable; the handler ignores deaths that happen outside a running
        // fight.
        foreach (Enemy enemy in enemies)
            enemy.GetComponent<Destroyable>().Destroyed += CheckCompletion;
    }

    protected override void OnGameStateLoaded()
    {
        // The key is the GameObject name, so encounters with the same name share one saved flag.
        Done = Persistent && GameManager.SaveEncounters && WorldState.Get(name);
        Restore();
    }

    protected override void OnPlayerRestored()
    {
        if (Begun)
            End();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!Begun && !Done && GameManager.InGame && collision.CompareTag("Player"))
            Begin();
    }

    protected virtual void Begin()
    {
        Begun = true;
    }

    /// <summary>
    /// Stops the fight (player destroyed, location changed...); it may begin again.
    /// </summary>
    public virtual void End()
    {
        Begun = false;
    }

    /// <summary>
    /// Puts the enemies back as before the fight.
    /// </summary>
    public virtual void Restore()
    {
        Begun = false;
        foreach (Enemy enemy in enemies)
        {
            // Done encounters skip the AI restore and keep their enemies hidden; otherwise the
            // flag passed is true when the enemies rest hidden.
            if (!Done && enemy.AIRestorable != null)
                enemy.AIRestorable.Restore(!EnemiesVisibleAtRest);
            enemy.gameObject.SetActive(!Done && EnemiesVisibleAtRest);
        }
    }

    protected virtual bool EnemiesVisibleAtRest => true;

    /// <summary>
    /// Done for good once won (saved in the world state).
    /// </summary>
    protected virtual bool Persistent => true;

    protected virtual void Complete()
    {
        Done = true;
        if (Persistent && GameManager.SaveEncounters)
            WorldState.Set(name, true);
        End();
    }

    protected void ActivateEnemies(bool withFx)
    {
        foreach (Enemy enemy in enemies)
        {
            if (IsDestroyed(enemy))
                continue;

            enemy.gameObject.SetActive(true);
            if (withFx)
            {
                // With fx, the enemy is shown at once, but its own SetActive(true) waits for the
                // fade-in delay plus the fade-in duration.
                EnemyFx.Appear(enemy, EnemyData.EnemyFadeInDelay, EnemyData.EnemyFadeInDelay);
                DelayActivation(EnemyData.EnemyFadeInDelay + EnemyData.EnemyFadeIn, enemy);
            }
            else
            {
                enemy.SetActive(true);
            }
        }
    }

    private void DelayActivation(float delay, Enemy enemy)
    {
        DOVirtual.DelayedCall(delay, () =>
        {
            // Skipped if the fight has ended or the enemy died during the wait.
            if (Begun && !IsDestroyed(enemy))
                enemy.SetActive(true);
        }, false).SetId(this);
    }

    private static bool IsDestroyed(Enemy enemy)
    {
        return enemy.GetComponent<Destroyable>().IsDestroyed;
    }

    private void CheckCompletion()
    {
        // Deaths outside a running fight, or after a win, do not complete it.
        if (!Begun || Done)
            return;

        foreach (Enemy enemy in enemies)
        {
            if (!IsDestroyed(enemy))
                return;
        }

        Complete();
    }
}
