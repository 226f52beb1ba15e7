/*
 * Runs an enemy ship's lifecycle. Awake collects its AI components and subscribes to its
 * Destroyable. OnGameLocationLoaded reads Size and Tier from the object's name and scales mass,
 * hit points and effects from them. SetActive switches sounds, physics, behaviours and patterns
 * together. On death it records stats, leaves an explosion stain and drops loot, then checks
 * whether its lock group has fallen so a linked Lock can open, optionally after a camera trip to
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using System;

[SelectionBase]
public class Enemy : ShipBehaviour, ISizable, IUnlocker
{
  public static event Action AnyEnemyDamaged; // shared event, any enemy will trigger it
  /// <summary>
  /// Sound names started in 3D by SetActive(true) and stopped by SetActive(false).
  /// </summary>
  [SerializeField]
  private List<string> OnActivated;
  public event Action Activated;
  public event Action Destroyed;

  public AIRestorable AIRestorable { get; private set; }
  public AIScriptable AIScriptable { get; private set; }
  public AIGrid AIGrid { get; private set; }
  public AIFollow AIFollow { get; private set; }
  public AISneak AISneak { get; private set; }
  public AIWeapon AIWeapon { get; private set; }
  public AIPatternManager PatternManager { get; private set; }

  [SerializeField] private bool addOutline = true;
  [SerializeField] private bool addReflection = true;


  [SerializeField]
  private bool preservePattern;

  [SerializeField]
  protected Lock targetToUnlock;
  [SerializeField]
  private Lock targetBis;
  [SerializeField]
  private float timeAtDestinationCoef = 1f;
  [SerializeField]
  private float delayTargetBis = 1f;
  [SerializeField]
  private float zoom = 9f;
  [SerializeField]
  private bool travelToTarget = true;
  /// <summary>
  /// Every enemy listed must report IsDestroyed before this enemy's death can open targetToUnlock;
  /// an empty array adds no condition.
  /// </summary>
  [SerializeField]
  private Enemy[] enemyGroupLock;
  public Lock Target
  {
    get
    {
      return targetToUnlock;
    }
  }
  public Lock TargetBis
  {
    get
    {
      return targetBis;
    }
  }
  Transform IUnlocker.transform
  {
    get
    {
      return transform;
    }
  }

  public bool Ambushed { get; set; }
  public bool PreservePattern
  {
    get
    {
      return preservePattern;
    }
  }

  public bool IsInArena;
  protected AIWeapon[] aiWeapons;

  /// <summary>
  /// Ranges 1 to 9, matching AIHelper.GetLevel: Tier 2, Size 3 gives 3*1+3 = 6.
  /// </summary>
  public int Level
  {
    get
    {
      return 3 * (Tier - 1) + Size;
    }
  }

  private SoundLoopPlayer soundLoop;


  public int Size { get; private set; }
  public int Tier { get; private set; }

  /// <summary>
  /// StatusManager and AIRestorable are always added, while the other AI parts are only looked up
  /// and may be null. Deaths reported by the Destroyable reach OnDestroyed with fakeDeath false.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    soundLoop = gameObject.GetComponent<SoundLoopPlayer>();
    Status = gameObject.AddComponent<StatusManager>();
    AIRestorable = gameObject.AddComponent<AIRestorable>();
    AIScriptable = gameObject.GetComponent<AIScriptable>();
    AIGrid = gameObject.GetComponent<AIGrid>();
    AIFollow = gameObject.GetComponent<AIFollow>();
    AISneak = gameObject.GetComponent<AISneak>();
    AIWeapon = gameObject.GetComponent<AIWeapon>();
    PatternManager = GetComponent<AIPatternManager>();
    aiWeapons = GetComponentsInChildren<AIWeapon>();
    patternables = GetComponents<IPatternable>();
    movables = GetComponents<IMovable>();
    Destroyable.Destroyed += () => OnDestroyed(false);
    Destroyable.Damaged += OnDamaged;
  }

  /// <summary>
  /// Size and Tier stay 0 until this runs, so Level and every Size check depend on it.
  /// </summary>
  protected override void OnGameLocationLoaded()
  {
    Size = AIHelper.GetSize(this);
    Tier = AIHelper.GetTier(this);

    Rigid.mass = EnemyData.GetMass(this);
    if (Size == 3)//if it is a boss or an equivalent rank
    {
      Destroyable.Permanent = !IsInArena;// so boss don't regenerate
    }

    Destroyable.SpritesToColor.Add(Sprite);
    // Child sprites whose names contain "Cannon" join the hull sprite in the Destroyable's colour
    // list.
    Destroyable.SpritesToColor.AddRange(gameObject.GetComponentsNameContain<SpriteRenderer>("Cannon", true));
    Fx.AddShipFx(this, Size, false, addOutline, addReflection);
    Destroyable.SetHpMax(EnemyData.GetHp(Destroyable.HpMax, Level, Size));
  }

  protected virtual void OnDamaged()
  {
    AnyEnemyDamaged?.Invoke();
  }


  void OnCollisionEnter2D(Collision2D collision)
  {
    // No contact damage while this enemy is invincible or the player is still recovering from a
    // hit.
    if (collision.collider.CompareTag("Player") && !Destroyable.Invincible && !Player.Instance.Destroyable.Recovering)
    {
      Player.Instance.Destroyable.GetDamaged(1, tag, transform.position);
      // Default enemy: smaller ship, vulnerable, self destroy if hit player
      if (Size == 1)
      {
       Destroyable.GetDestroyed();
      }
    }
  }

  protected virtual void OnDestroyed(bool fakeDeath)
  {
    PlayerState.SetGameStats(GameStatsId.EnemyDestroyed, 1);
    if (Size == 3)
    {
      PlayerState.SetGameStats(GameStatsId.Size3Destroyed, 1);
    }
    SteamIntegration.CheckTrackedAchievements();

    // Pools are indexed by Size - 1, so sizes 1 to 3 map to pools 0 to 2.
    Fx.ExplosionStainPools[Size - 1].Draw().transform.position = transform.position;

    foreach (var aiWeapon in aiWeapons)
    {
      aiWeapon.UnloadAllEmiters();
    }
    DropManager.EnemyDrop(this);

    CheckTargetUnlock();
    Destroyed?.Invoke();
  }

  /// <summary>
  /// Exits when there is no target or it is already open. With travelToTarget, the player is
  /// deactivated, AI bullets are exploded and the unlocked state is saved first. The Lock itself
  /// opens in UnlockTarget, which the camera traveling calls once it starts 0.75 s later.
  /// </summary>
  protected virtual void CheckTargetUnlock()
  {
    if (targetToUnlock == null || targetToUnlock.Unlocked)
    {
      return;
    }

    bool allEnemyGroupLockDestroyed = true;
    foreach (var enemy in enemyGroupLock)
    {
      if (!enemy.Destroyable.IsDestroyed)
      {
        allEnemyGroupLockDestroyed = false;
      }
    }
    if (allEnemyGroupLockDestroyed)
    {
      if (travelToTarget)
      {
        Player.Instance.SetActive(false);
        EmissionPools.ExploseAIBullet();
        targetToUnlock.SaveUnlockedState();
        SaveManager.StoreSaveFile(true);// unlock saving "by precaution"
        DOVirtual.DelayedCall(0.75f, delegate
        {
          TravelingDataStru destinationData = new TravelingDataStru(0f, 1, timeAtDestinationCoef, zoom);
          CameraManager.Instance.Traveling(targetToUnlock.transform.position, destinationData, UnlockTarget);
        });
      }
      else
      {
        UnlockTarget();
      }
    }
  }
  /// <summary>
  /// targetBis opens delayTargetBis seconds after the main target, 1 s by default.
  /// </summary>
  private void UnlockTarget()
  {
    targetToUnlock.Unlock();
    if (targetBis != null)
    {
      DOVirtual.DelayedCall(delayTargetBis, targetBis.Unlock);
    } 
  }

  IPatternable[] patternables;
  IMovable[] movables;


  /// <summary>
  /// Activated fires only on activation. Velocity reset, emitter unloading and clearing every
  /// movable and patternable flag happen both ways, and then the pattern manager, if any, starts or
  /// stops its pattern. setActiveGo also toggles the GameObject.
  /// </summary>
  public virtual void SetActive(bool activate, bool setActiveGo = false)
  {
    if (activate)
    {
      this.Activated?.Invoke();
    }

    if (setActiveGo)
    {
      gameObject.SetActive(activate);
    }

    if (soundLoop != null)
    {
      soundLoop.SetActive(activate);
    }

    foreach (var soundToPlay in OnActivated)
    {
      if (activate)
      {
        Sounds.Play3D(soundToPlay, transform);
      }
      else
      {
        Sounds.Stop(soundToPlay);
      }
    }

    Rigid.velocity = Vector2.zero;
    Rigid.angularVelocity = 0f;
    Active = activate;

    foreach (var item in aiWeapons)
    {
      item.UnloadAllEmiters();
    }
    foreach (var mono in AllMonos)
    {
      mono.enabled = activate;
    }

    foreach(var movable in movables)
    {
      movable.Activated = false;
    }

    foreach (var patternable in patternables)
    {
      patternable.Activated = false;
    }

    if (PatternManager)
    {
      if (activate)
      {
        PatternManager.StartPattern();
      }
      else
      {
        PatternManager.StopPattern();
      }
    }
  }
}
