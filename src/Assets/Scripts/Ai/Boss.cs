/*
 * Runs a multi-phase boss fight. Damage is checked against evenly spaced HP thresholds, and
 * crossing one reduces that phase's BossParts, advances CurrPhase and starts the next phase's
 * pattern, with an optional invincible window. When the phase index equals fakeDeathAt, the boss
 * plays a destruction sequence and then resumes with its second form through ContinueFight. A real
 * death records world state and drops, then deactivates the boss after the explosion tween. Phase,
 * parts and the demo message are reset when the player is restored.
 */
using UnityEngine;
using DG.Tweening;

public class Boss : Enemy {
    /// <summary>
    /// Pair of values 6 and 20.
    /// </summary>
    public readonly Couple NbTotalExplosion = new Couple(6f, 20f);

    [SerializeField] private bool miniBoss;
    [SerializeField] private bool isFinalBoss;
    [SerializeField] private bool isTrueLastBoss;
    [SerializeField] private NpcUnchosen unchosenPurple;

    [SerializeField] private bool cleanBulletOnNextPhase = true;
    [SerializeField] private bool invincibleBetweenPhase = true;
    /// <summary>
    /// Phase index at which the boss fakes its death instead of moving to the next phase; -1 by
    /// default, so it never matches.
    /// </summary>
    [SerializeField] private int fakeDeathAt = -1;
    [SerializeField] private BossPhaseData[] phases;
    [SerializeField] private GameObject[] externalParts;
    [SerializeField] private GameObject demoEndMessage;

    [SerializeField] private BossPart finalBossFirstForm;
    [SerializeField] private BossPart finalBossSecondForm;

    private Unlocker demoWishlistSwitch;
    private Unlocker demoFeedbackSwitch;
    private BossPart[] parts;
    [SerializeField] public int DebrisAmount = 100;

    public Transform PartTransform { get; private set; }
    public int CurrPhase { get; private set; }
    private AIPatternManager currPattern;
    /// <summary>
    /// Tag applied when the boss is hittable; SetInvincible swaps it for "BulletBlocker".
    /// </summary>
    public string BossTag { get { return isFinalBoss ? "CrystalEmptyBoss" : "Boss"; } }

    public GameObject[] ExternalParts { get { return externalParts; } }
    public BossPart[] Parts { get { return parts; } }
    public bool MiniBoss { get { return miniBoss; } }

    [SerializeField]
    public ParticleSystem particlesAppear;

    [SerializeField]
    public string particlesAppeared;

    [SerializeField]
    public string soundAppear;

    [SerializeField]
    public string soundAppeared;

    [SerializeField]
    public string extraSoundDestroyed;

    [SerializeField]
    public float screenShakeForce;

    /// <summary>
    /// HP ratio that ends the current phase, rounded to 2 decimals. With 4 phases, phase 0 ends at
    /// 0.75, phase 1 at 0.5 and phase 2 at 0.25.
    /// </summary>
    private float NextPhaseHpRatio {
        get {
            return Maths.RoundDecimals(2, 1f - ((CurrPhase + 1) * 1f / phases.Length));
        }
    }

    #region UNITY

    private bool firstPhase { get { return CurrPhase == 0; } }
    private bool lastPhase { get { return CurrPhase == phases.Length - 1; } }

    BossCameraManager camManager;

    /// <summary>
    /// Caches the camera manager, the demo unlock switches and the "Parts" transform, and collects
    /// every BossPart child, including inactive ones, for Restore.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        CurrPhase = 0;

        camManager = GetComponent<BossCameraManager>();

        if(demoEndMessage != null) {
            demoFeedbackSwitch = demoEndMessage.GetComponentNamed<Unlocker>("UnlockerSwitchDungeonFeedback");
            demoWishlistSwitch = demoEndMessage.GetComponentNamed<Unlocker>("UnlockerSwitchDungeonWL");
            DeactivateDemoMsg();
        }

        PartTransform = gameObject.GetComponentNamed<Transform>("Parts");
        parts = GetComponentsInChildren<BossPart>(true);
    }

    protected override void OnPlayerRestored() {
        DeactivateDemoMsg();
        Restore();
    }

    /// <summary>
    /// No experience crystals drop in an arena or for the true last boss.
    /// </summary>
    private bool canDropXp {
        get {
            return  !IsInArena && !isTrueLastBoss;
        }
    }

    /// <summary>
    /// Runs when the real death tween completes: it reports the boss by name, shows the demo
    /// message in demo builds, drops 100 crystal XP, hides the external parts, frees the purple NPC
    /// for the final boss, and deactivates the boss object.
    /// </summary>
    private void OnBossExploded() {
        SteamIntegration.CheckBoss(name);
        if(demoEndMessage != null && GameManager.BuildSettings.IsDemoVersion) {
            demoEndMessage.gameObject.SetActive(true);
        }
        if(canDropXp) {
            DropManager.CrystalXp(100, transform.position, 4);
        }

        foreach(var p in externalParts) {
            p.SetActive(false);
        }
        if(isFinalBoss) {
            unchosenPurple.Free(transform.position);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Advances at most one phase per damage event, even if one hit drops HP past several
    /// thresholds; the last phase is left to normal destruction.
    /// </summary>
    protected override void OnDamaged() {
        base.OnDamaged();

        if(phases.Length > 0 &&
                !lastPhase &&
                Destroyable.HpRatio <= NextPhaseHpRatio) {
            EnemyFx.BossGetPartDestroyed(this);
            if(cleanBulletOnNextPhase) {
                EmissionPools.ExploseAIBullet();
            }
            // The fake death runs OnDestroyed(true) only while the component is enabled.
            // OnDestroyed disables it, so repeated damage cannot trigger the fake death twice.
            if(CurrPhase == fakeDeathAt) {
                if(enabled) {
                    OnDestroyed(true);
                }
            } else {
                if(phases.Length == 0)
                    return;
                if(canDropXp) {
                    DropManager.CrystalXpEnemy(this);
                }
                // Reduces the parts of the phase being left before CurrPhase moves on, so the next
                // StartPhase colors the new phase's parts.
                foreach(var p in phases[CurrPhase].PartToDestroy) {
                    p.ReduceState();
                }
                CurrPhase++;
                StartPhase();
            }
        }
    }

    /// <summary>
    /// Shared by real and fake deaths. It unloads the weapons, reduces the current phase's parts,
    /// drops loot, clears AI bullets, and disables the boss and the player. Only a real death
    /// records the dungeon boss as beaten and releases the camera.
    /// </summary>
    protected override void OnDestroyed(bool fakeDeath) {
        foreach(var w in aiWeapons) {
            w.UnloadAllEmiters();
        }

        foreach(var p in phases[CurrPhase].PartToDestroy) {
            p.ReduceState();
        }

        if(canDropXp) {
            DropManager.EnemyDrop(this);
        }

        EmissionPools.ExploseAIBullet();
        enabled = false;

        Player.Instance.SetActive(false);

        SetActive(false);

        if(!fakeDeath) {
            if(LocationManager.InDungeon) {
                WorldState.Set("Boss" + LocationManager.Current.name, true);
            }
            if(camManager != null) {
                camManager.Deactivate();
            }
        }
        Music.Stop();
        Rigid.velocity = Vector2.zero;
        EnemyFx.BossGetPartDestroyed(this);
        if(name.Contains("BossTrueLast")) {
            WorldState.Set(NpcIds.UnchosenBlue.Str(), true);
        }

        if(!fakeDeath) {
            if(isFinalBoss) {
                WorldState.Set(NpcIds.UnchosenPurple.Str(), true);
                WorldState.Set("FinalBossBeaten", true);
            }
            // CheckTargetUnlock is passed into the destruction effect, and OnBossExploded runs
            // when the returned tween completes.
            EnemyFx.BossGetDestroyed(this, isFinalBoss, fakeDeath, CheckTargetUnlock).OnComplete(() => {
                OnBossExploded();
            });
        } else {
            // For a fake death, the effect reveals the small final form and then resumes the fight
            // instead of exploding.
            EnemyFx.BossGetDestroyed(this, isFinalBoss, fakeDeath, () => EnemyFx.FinalBossSmallRevealed(this))
                .OnComplete(() => {
                ContinueFight();
            });
        }
        GameManager.Unfreeze();

    }

    #endregion

    #region PUBLIC METHODS

    public void Restore() {
        CurrPhase = 0;
        foreach(var p in parts) {
            p.Restore();
        }
    }

    #endregion PUBLIC METHODS

    #region PRIVATE METHODS

    /// <summary>
    /// Retags the boss, makes only the current phase's parts flash on hit, and swaps patterns by
    /// stopping the old one before starting the new one. Phases with no pattern keep the previous
    /// pattern running.
    /// </summary>
    private void StartPhase() {
        gameObject.SetTag(BossTag);
        var data = phases[CurrPhase];
        var pattern = data.Pattern;
        Destroyable.SpritesToColor.Clear();
        foreach(var p in phases[CurrPhase].PartToDestroy) {
            Destroyable.SpritesToColor.Add(p.Sprite);
        }
        if(pattern != null) {
            if(currPattern != null) {
                currPattern.StopPattern();
            }
            currPattern = pattern;
            currPattern.StartPattern();
            if(CurrPhase != 0 && invincibleBetweenPhase) {
                SetInvincible(true);
                // Invincibility lasts the pattern's first-step offset plus the phase recovery
                // time, but never less than 1 second.
                float recovery = currPattern.Step1Offset + EnemyData.BossPhaseRecovery;
                DOVirtual.DelayedCall(Mathf.Max(1f, recovery), () => {
                    SetInvincible(false);
                }, false);
            }
        }
    }

    private void SetInvincible(bool invincible) {
        gameObject.SetTag(invincible ? "BulletBlocker" : BossTag);
        Destroyable.Invincible = invincible;
    }

    public override void SetActive(bool active, bool setActiveGo = false) {
        base.SetActive(active, setActiveGo);
        // Defense scales with the player's bullet count: 1 bullet gives 1, 2 give about 0.59, 3
        // give about 0.42.
        Destroyable.DefenseMod = 1 / (1 + (PlayerStats.BulletNumber - 1) * 0.7f);
        if(active) {
            foreach(var g in externalParts) {
                g.SetActive(true);
            }
            StartPhase();
        }
    }

    /// <summary>
    /// Swaps the first final-boss form for the second, re-enables the component and moves past the
    /// fake-death phase. SetActive(true) then starts that phase.
    /// </summary>
    private void ContinueFight() {
        if(finalBossFirstForm != null) {
            finalBossFirstForm.gameObject.SetActive(false);
        }
        if(finalBossSecondForm != null) {
            finalBossSecondForm.gameObject.SetActive(true);
        }

        enabled = true;
        CurrPhase++;
        SetActive(true);
    }

    private void DeactivateDemoMsg() {
        if(demoEndMessage != null) {
            demoWishlistSwitch.PressedDemo = false;
            demoFeedbackSwitch.PressedDemo = false;
            demoEndMessage.gameObject.SetActive(false);
        }
    }

    #endregion

}
