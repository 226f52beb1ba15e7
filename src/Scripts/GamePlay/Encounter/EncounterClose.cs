/*
 * A locked fight. Begin closes the zone's doors, starts battle music, tracks whether the player
 * takes a hit and brings in the enemies, after the boss's entrance when there is a boss; End
 * reopens the doors. Arena fights are not saved, reset Done on restore and report their result to
 * ArenaManager.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A closed fight: the doors of the zone close until every enemy (or the boss) is destroyed.
/// </summary>
public class EncounterClose : Encounter
{
    public static EncounterClose Current { get; private set; }

    public static event Action StaticBegun;
    public static event Action StaticEnded;

    private DoorLocked[] doors;
    private Boss boss;

    /// <summary>
    /// No hit taken since the fight began.
    /// </summary>
    public bool IsWellDone { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        doors = GetComponentsInChildren<DoorLocked>(true);
        boss = GetComponentInChildren<Boss>(true);
    }

    protected override void Begin()
    {
        base.Begin();

        Current = this;
        IsWellDone = true;
        Player.Instance.Destroyable.Damaged += OnPlayerDamaged;

        foreach (DoorLocked door in doors)
            Fx.DoorAnim(door, false);

        Music.PlayBattle(boss);
        StaticBegun?.Invoke();

        if (boss != null)
        {
            // Enemies are activated only if the fight is still running when the boss entrance
            // finishes.
            EnemyFx.BossAppear(boss).OnComplete(() =>
            {
                if (Begun)
                    ActivateEnemies(false);
            });
        }
        else
        {
            ActivateEnemies(true);
        }
    }

    public override void End()
    {
        // A second End, or an End before Begin, does nothing, so the doors and the damage handler
        // are dealt with once.
        if (!Begun)
            return;

        base.End();

        if (Current == this)
            Current = null;
        Player.Instance.Destroyable.Damaged -= OnPlayerDamaged;

        foreach (DoorLocked door in doors)
            Fx.DoorAnim(door, true);

        // After a win, Complete resumes the music, and only when there is no boss.
        if (!Done)
            Music.ResumeAfterBattle();

        StaticEnded?.Invoke();
    }

    // Arena fights can be fought again
    private bool InArena => enemies.Length > 0 && enemies[0].IsInArena;

    protected override bool Persistent => !InArena;

    public override void Restore()
    {
        // Arena wins are not saved, so Done is cleared and the fight becomes available again.
        if (InArena)
            Done = false;
        base.Restore();

        // The boss shows up when the fight begins
        if (boss != null)
            boss.gameObject.SetActive(false);
    }

    protected override void Complete()
    {
        // Read before base.Complete, which ends the fight.
        bool wellDone = IsWellDone;

        base.Complete();

        Sounds.PlayBattleVictory(boss);
        if (boss == null)
            Music.ResumeAfterBattle();

        if (InArena)
            ArenaManager.CompleteArenaEncounter(name, wellDone);
    }

    private void OnPlayerDamaged()
    {
        IsWellDone = false;
    }
}
