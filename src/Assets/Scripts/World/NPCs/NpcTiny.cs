/*
 * Runs a race against a small flying spirit that follows a DOTweenPath. Touching its trigger at
 * the path start disables the player, restores energy, plays an intro and starts the path.
 * MiniUpdate records a win when the player reaches the finish line during the race, and the next
 * trigger entry ends the race as won or lost. Restore resets the win flag, re-arms the trigger and
 * rewinds the path; it runs on state load, player restore and location change.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class NpcTiny : ShipBehaviour
{
    /// <summary>
    /// Raised on a win, just before the spirit's object is deactivated.
    /// </summary>
    public static event Action Freed;

    public ParticleSystem ParticleDisappear { get; private set; }
    [SerializeField] private Collider2D finishLine;
    [SerializeField] private Transform startPoint;

    private SoundLoopPlayer soundFly;

    /// <summary>
    /// Counts as racing only while the path tween exists and is playing.
    /// </summary>
    private bool isRacing => path.tween != null && path.tween.IsPlaying();
    private DOTweenPath path;
    private bool isAtFinishLine;
    private Collider2D triggerColl;
    private Rotable rotable;

    private bool playerHasWon;

    protected override void Awake()
    {
        base.Awake();

        ParticleDisappear = gameObject.GetComponentNamed<ParticleSystem>("TinySpiritDisappear");

        soundFly = GetComponent<SoundLoopPlayer>();
        triggerColl = GetComponent<Collider2D>();
        rotable = GetComponent<Rotable>();
        path = GetComponent<DOTweenPath>();

        LocationManager.LocationSet += OnLocationSet;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        LocationManager.LocationSet -= OnLocationSet;
    }

    protected override void OnGameLocationLoaded()
    {
        Fx.AddShipFx(this);
    }

    protected override void OnGameStateLoaded()
    {
        // A world flag named after the GameObject marks a freed spirit, which then stays inactive.
        gameObject.SetActive(!WorldState.Get(name));
        Restore();
    }

    protected override void OnPlayerRestored()
    {
        Restore();
    }

    private void OnLocationSet()
    {
        Restore();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Disabled at once so each entry is handled only once; Restore or CompletedPath re-arms
        // it.
        triggerColl.enabled = false;

        // The race starts only from a rewound path, i.e. not playing and at position zero.
        if (!isRacing && path.tween.position == 0f)
        {
            Player.Instance.SetActive(false);
            Player.Energy.Restore(1f);
            NpcFx.TinyNpcRaceStart(this, startPoint).OnComplete(StartRace);
        }
        else if (playerHasWon)
        {
            WorldState.Set(name, true);
            SteamIntegration.CheckTrackedAchievements();
            NpcFx.TinyNpcRaceWon(this).OnComplete(EndRaceWon);
        }
        else
        {
            Player.Instance.SetActive(false);
            NpcFx.TinyNpcRaceLost(this, finishLine).OnComplete(EndRaceLost);
        }
    }

    protected override void MiniUpdate()
    {
        if (!isRacing)
            rotable.RotateTowards(AIHelper.ToPlayer(transform));

        // The win is latched once. The player is moved onto the finish line, turned 90° from it,
        // and disabled until the race ends.
        if (!playerHasWon && isRacing && UnityEngine.Physics2D.IsTouching(Player.Instance.ColliderPhysic, finishLine))
        {
            playerHasWon = true;
            Player.View.MoveTo(finishLine.transform.position, finishLine.transform.eulerAngles + new Vector3(0f, 0f, 90f), 1.5f, Ease.OutBack);
            Player.Instance.SetActive(false);
        }
    }

    private void Restore()
    {
        soundFly.SetActive(gameObject.activeSelf);
        playerHasWon = false;
        NpcFx.TinyNpcRestore(this);
        triggerColl.enabled = true;
        path.tween.Rewind(true);
    }

    private void StartRace()
    {
        Player.Instance.SetActive(true);
        path.DOPlay();
    }

    private void EndRaceWon()
    {
        soundFly.SetActive(false);
        Freed?.Invoke();
        gameObject.SetActive(false);
        Player.Instance.SetActive(true);
        SteamIntegration.CheckTrackedAchievements();
        // The message appears only when this is the first spirit freed.
        if (WorldState.NbNpcTinyFreed == 1)
            UIManager.TextMessage.Pop(I2.Loc.ScriptLocalization.Dialogs.SpiritFound, null, true);
    }

    private void EndRaceLost()
    {
        Restore();
        Player.Instance.SetActive(true);
    }

    public void CompletedPath()
    {
        // Re-arms the trigger so that touching the spirit again settles the race as won or lost.
        triggerColl.enabled = true;
    }
}
