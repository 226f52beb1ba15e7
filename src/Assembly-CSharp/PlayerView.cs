using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// Manages Player's FX.
/// </summary>
public class PlayerView : MonoBehaviour {
  // CONST

  public const string JumpLandTweenId = "PlayerJumpLandTweenId";

  /// <summary>Time to take to slow down</summary>
  private const float PowerSlowInDuration = 0.8f;
  /// <summary>Time to take to return to normal motion</summary>
  private const float PowerSlowOutDuration = 1.8f;

  // EDITOR

  [SerializeField]
  private ParticleSystem particleHeartCrystal;
  [SerializeField]
  private ParticleSystem particleFreePower;
  [SerializeField]
  private ParticleSystem slowMotionParticle;
  [SerializeField]
  private ParticleSystem particleTeleport;
  [SerializeField]
  private ParticleSystem particleTeleportProc;
  [SerializeField]
  private ParticleSystem particleTeleportLoad;
  [SerializeField]
  private ParticleSystem particleLowHp;
  [SerializeField]
  private ParticleSystem particleRage;
  [SerializeField]
  private ParticleSystem particleRageShoot;

  // MEMBERS

  private float hoverVolumeRatio;
  private float playerBoostPitch;
  private float playerHoverPitch;
  private float intervalEmoteSupershot;
  private ParticleSystem spiritDashParticles;
  private Player player;
  private Tweener supershotTilt;
  private TrailRenderer spiritDashTrail;

  // INIT

  void Awake() {
    player = GetComponent<Player>();

    spiritDashParticles = gameObject.GetComponentNamed<ParticleSystem>("SpiritDashParticles", true);
    spiritDashTrail = gameObject.GetComponentNamed<TrailRenderer>("SpiritDashTrail", true);
  }

  void Start() {
    player.Destroyable.HpChanged += OnHpChanged;
  }

  // PUBLIC

  /// <summary>
  /// Plays the dash FX.
  /// </summary>
  /// <param name="duration">Duration of the Dash (unscaled).</param>
  public void Dash(float duration) {
    Sounds.Play(Sfx.PlayerDashRoll);
    Sounds.Play(Sfx.PlayerDashSwoosh);

    duration /= player.Movable.SpeedCoef;

    // Scale things
    foreach (SpriteShadow shadow in player.Shadows) {
      DOTween.Kill(shadow.transform);
      shadow.transform.SetScaleX(1);
      shadow.transform.DOScaleX(0.4f, duration / 2.15f).SetLoops(2, LoopType.Yoyo);
    }
    DOTween.Kill(player.Effects);
    player.Effects.SetScaleY(1f);
    player.Effects.DOScaleY(-player.Effects.localScale.y, duration).SetEase(FxData.Player.DashTween);

    // Animation
    bool lookingBackFromFront = player.Rigid.velocity.sqrMagnitude > 0 && Vector3.SignedAngle(transform.right, player.Rigid.velocity, transform.forward) > 0;
    player.Animator.Play(lookingBackFromFront ? "DashMirror" : "Dash", 0, 0);
    player.Animator.speed = 1f * player.Movable.SpeedCoef;

    // Spirit dash extra fx
    if (PlayerState.Modules[Modules.SpiritDash]) {
      Sounds.Play(Sfx.PlayerDashSpirit);
      spiritDashParticles.Play();
    }
  }

  /// <summary>
  /// Plays the disappear FX.
  /// </summary>
  public Tweener Die() {
    float duration = 0.7f;
    float delay = 2f;
    UIManager.HUD.FadeOut(0);
    return PostProcessManager.ColorAdjustements(duration, -20, 0, -1, true)
      .SetDelay(delay)
      .SetEase(Ease.InSine);
  }

  /// <summary>
  /// Freeze everything, including the cockpit animation.
  /// </summary>
  public void Freeze() {
    if (player.Animator) {
      player.Animator.Play("Idle");
    }
    Sounds.Fade(Sfx.BoostLoop, 0, 0.2f);
    Sounds.Fade(Sfx.PlayerHoverWater, 0, 0.2f);
    Sounds.Fade(Sfx.PlayerHoverWind, 0, 0.2f);
  }

  /// <summary>
  /// Plays the specific FX on a ground jump.
  /// Returns the Sequence containing all tweens; you can append yours.
  /// </summary>
  public Sequence Jump(float velocityRatio, bool oneWay = false) {
    if (Player.Instance.Movable.Dashing) {
      velocityRatio = oneWay ? 0.45f : 0.8f;
    }

    float duration = velocityRatio * 1f;
    float maxMagnitude = .9f + (velocityRatio * .25f);
    float heightMax = velocityRatio * 0.8f;

    Sounds.Play(Sfx.JumpOff);

    Sequence seq = DOTween.Sequence();
    if (velocityRatio >= 0.45f) {
      if (velocityRatio > 0.67f && Maths.Rand < 0.35f) {
        Player.Emote.Play(Emotes.Happy, 0);
      }
      Vector2 localTargetPosition = transform.InverseTransformDirection(Vector2.up * heightMax);
      seq
        .Append(transform.DOScale(FxData.Player.OneWayScaleLimit.Max * maxMagnitude, duration * .5f)
          .SetEase(Ease.OutCubic))
        .Join(player.Tweenable.DOLocalMove(localTargetPosition, duration * .5f, false)
          .SetEase(Ease.OutCubic));
      seq
        .Append(transform.DOScale(.85f, duration * .5f)
          .SetEase(Ease.InCubic))
        .Join(player.Tweenable.DOLocalMove(Vector2.zero, duration * .5f, false)
          .SetEase(Ease.InCubic));
    } else {
      seq
        .Append(transform.DOScale(.85f, .3f)
          .SetEase(Ease.InCubic));
    }

    return seq;
  }

  /// <summary>
  /// Plays the specific FX on the Player's Shadow on land.
  /// Returns a Tweener object which you can use to append your other tweens.
  /// </summary>
  public Tweener JumpLand() {
    if (!player.SurfaceHandler.Hole.IsOveringRightNow) {
      if (player.SurfaceHandler.Water.IsOveringRightNow) {
        ParticleMaster.Play(Particles.WaterSplash, transform.position);
        Sounds.Play(Sfx.WaterLand);
      } else {
        ParticleMaster.Play(Particles.SmokePoof, transform.position);
        Sounds.Play(Sfx.JumpLand, 1f, null, 0.05f);
        Sounds.Play(Sfx.LandImpact, 1f, null, 0.05f);
      }
    }
    return transform.DOScale(1f, FxData.Player.JumpLandDuration)
      .SetEase(Ease.OutBack)
      .SetId(JumpLandTweenId);
  }

  /// <summary>
  /// Plays the specific FX when the given Free Power proc.
  /// </summary>
  public void ModuleFreePowerProc() {
    Sounds.Play(Sfx.ModuleProc);
    particleFreePower.Play();
  }

  /// <summary>
  /// Plays the specific FX when the proc on heart crystal's module.
  /// </summary>
  public void ModuleHeartCrystalProc() {
    Sounds.Play(Sfx.Dodge);
    Sounds.Play(Sfx.ModuleProc);
    SGTime.SlowInOut(.3f, 1f, .1f, .3f, Ease.OutCubic, Ease.InCubic);
    CameraFx.Zoom(FxData.Camera.PreventDeath);
    particleHeartCrystal.Play();
  }

  /// <summary>
  /// Plays the specific FX when the rage module is procced.
  /// </summary>
  public void ModuleRageProc() {
    Sounds.Play(Sfx.Rage);
    Sounds.Play(Sfx.ModuleProc);
    particleRage.Play();
  }

  /// <summary>
  /// Fakes a rage module proc bullet particle emission.
  /// </summary>
  public void ModuleRageShoot() {
    particleRageShoot.Play();
  }

  /// <summary>
  /// Stop rage particle.
  /// </summary>
  public void ModuleRageStop() {
    particleRage.Stop();
  }

  /// <summary>
  /// Polishes Player's movement and rotation motion.
  /// </summary>
  /// <param name="value">Current graded rotation {-1 - 1} based on rotation target angle.</param>
  public void MovePolish(float value, bool strafing) {
    spiritDashTrail.emitting = Player.Instance.Movable.Dashing && PlayerState.Modules[Modules.SpiritDash];

    // Select right animation based on strafe or rotation
    float[] stepValues = strafing ? FxData.Player.StrafeMagnitude : FxData.Player.DeltaAngleStep;

    // Animation
    if (!player.Movable.Dashing) {
      if (value > stepValues[2]) {
        player.Animator.Play("LeanRight" + 3);
      } else if (value > stepValues[1]) {
        player.Animator.Play("LeanRight" + 2);
      } else if (value > stepValues[0]) {
        player.Animator.Play("LeanRight" + 1);
      } else if (value <= -stepValues[2]) {
        player.Animator.Play("LeanLeft" + 3);
      } else if (value <= -stepValues[1]) {
        player.Animator.Play("LeanLeft" + 2);
      } else if (value <= -stepValues[0]) {
        player.Animator.Play("LeanLeft" + 1);
      } else {
        player.Animator.Play("Idle");
      }
    }

    // Sfx
    if (player.Movable.Boosting) {
      if (!Sounds.IsPlaying(Sfx.BoostLoop)) {
        Sounds.PlayLoop(Sfx.BoostLoop, .5f, .4f);
      } else {
        playerBoostPitch = Mathf.Lerp(playerBoostPitch, FxData.Player.BoostPitchLimit.GetValueByRatio(Player.Control.VelocityRatio), FxData.Player.BoostPitchVariationSpeed * SGTime.DeltaTime);
        Sounds.SetPitch(Sfx.BoostLoop, playerBoostPitch);
      }
    } else {
      if (Sounds.IsPlaying(Sfx.BoostLoop)) {
        Sounds.Fade(Sfx.BoostLoop, 0, .3f, true);
        Sounds.Glide(Sfx.BoostLoop, -.5f, .3f);
      }
    }
    playerHoverPitch = Mathf.Lerp(playerHoverPitch, FxData.Player.HoveringPitchLimit.GetValueByRatio(Player.Control.VelocityRatio), FxData.Player.WaterSfxVariationSpeed * SGTime.DeltaTime);
    hoverVolumeRatio = Mathf.Lerp(hoverVolumeRatio, player.SurfaceHandler.Water.IsOvering ? Player.Control.VelocityRatio : 0, FxData.Player.WaterSfxVariationSpeed * SGTime.DeltaSmooth);
    Sounds.SetPitch(Sfx.PlayerHoverWater, playerHoverPitch);
    Sounds.SetPitch(Sfx.PlayerHoverWind, playerHoverPitch);
    Sounds.SetVolume(Sfx.PlayerHoverWater, FxData.Player.WaterVolumeMax * hoverVolumeRatio);
    Sounds.SetVolume(Sfx.PlayerHoverWind, FxData.Player.WindVolumeMax * hoverVolumeRatio);
  }

  /// <summary>
  /// Moves and orients the ship to a position with an orientation using an editable ease.
  /// </summary>
  /// <returns>A handler on the orienting animation.</returns>
  /// <param name="position">World position to reach.</param>
  /// <param name="eulerAngle">Rotation to reach.</param>
  public Tweener MoveTo(Vector2 position, Vector3 eulerAngle, float duration, Ease ease = Ease.InOutSine) {
    player.transform.DOMove(position, duration).SetEase(ease);
    return player.transform.DORotate(eulerAngle, duration).SetEase(ease);
  }

  /// <summary>
  /// Make ship look at.
  /// </summary>
  /// <param name="target">Target to look at.</param>
  public Tweener LookAt(Transform target, float duration, Ease ease = Ease.InOutSine) {
    Vector3 eulerAngle = new Vector3(0f, 0f, Maths.VectorToAngle(target.position - Player.Position));
    return player.transform.DORotate(eulerAngle, duration).SetEase(ease).SetUpdate(true);
  }

  /// <summary>
  /// Handler on health change.
  /// </summary>
  void OnHpChanged(float damage, bool restored) {
    if (PlayerHelper.IsLowHp && !particleLowHp.isEmitting) {
      particleLowHp.Play();
    } else if (!PlayerHelper.IsLowHp && particleLowHp.isEmitting) {
      particleLowHp.Stop();
    }

    if (damage > 0) {
      // Rage mode triggered?
      if (PlayerHelper.RageMode) {
        ModuleRageProc();
      }
    }
    if (!PlayerHelper.RageMode) {
      ModuleRageStop();
    }
  }

  /// <summary>
  /// Plays the specific FX for ally power.
  /// </summary>
  public void PowerAlly() {
    Player.Emote.Play(Emotes.Greet);
  }

  /// <summary>
  /// Plays the specific FX for bomb power.
  /// </summary>
  public void PowerBomb(int bombPower) {
    Player.Emote.Play(Emotes.Excited);

    if (!Player.Powers.InSlowMo) {
      PostProcessManager.BloomPulse(5f, 0.5f);
    }

    Sounds.Play(Sfx.PlayerBombTop, .5f + bombPower * .2f, null, 0);
    CameraFx.Zoom(FxData.Camera.Bomb);
    CameraFx.ShakePos(.1f + .1f * bombPower, .3f + .2f * bombPower, 50).SetDelay(0.1f);
  }

  /// <summary>
  /// Plays the FX on slow activation.
  /// </summary>
  public void PowerSlow() {
    slowMotionParticle.Stop();
    slowMotionParticle.Clear();
    slowMotionParticle.Play();

    Player.Emote.Play(Emotes.Excited);

    FxData.Camera.Slow.Duration = PlayerStatsDerived.SlowDuration + PowerSlowOutDuration;
    CameraFx.Zoom(FxData.Camera.Slow);

    MasterAudio.ChangeBusPitch("Sfx", .65f);
    Sounds.Play(Sfx.SlowMotionIn);
    SGTime.SlowIn(PlayerStatsDerived.SlowPower, PowerSlowInDuration);
    PostProcessManager.Bloom(FxData.SlowmotionBloom, PowerSlowInDuration);
    PostProcessManager.ColorAdjustements(PowerSlowInDuration, 0, 0, FxData.SlowMotionSaturation);
  }

  /// <summary>
  /// Plays the FX on slow deactivation.
  /// </summary>
  public void PowerSlowOut(TweenCallback onSlowOutComplete, float duration = -1) {
    duration = duration == -1 ? PowerSlowOutDuration : duration;
    slowMotionParticle.Stop();
    MasterAudio.ChangeBusPitch("Sfx", 1);
    Sounds.Play(Sfx.SlowMotionOut, 1f, null, .5f);
    SGTime.SlowOut(duration, Ease.Linear, onSlowOutComplete);
    Fx.BloomToBiomeSettings(duration);
    PostProcessManager.ColorAdjustements(duration, 0, 0, 0);
  }

  /// <summary>
  /// Plays the FX on level start.
  /// </summary>
  public void Restore() {
    Player.Instance.SetSortingLayer(SRSortingLayers.Ships);

    // Explosion stains
    Fx.ExplosionStainPools.ForEach((Pool<ExplosionStain> obj) => {
      obj.RecycleAll();
    });

    // Parameters
    float dissolveDuration = 2f;
    float delay = FxData.UI.HudFadeDuration + 0.05f;

    // Flash
    if (Checkpoint.Current) {
      Checkpoint.Current.ParticleRestore.Play();
    }

    // Hud
    UIManager.HUD.FadeIn(delay);

    // Sfx
    Sounds.Play(Sfx.NextLevel, 1f, null, delay);


    // Dissolve In
    Fx.ShipDissolveIn(player, dissolveDuration * 2, 0);

    // Bloom fade
    PostProcessManager.bloom.intensity.value = 2f;
    Fx.BloomToBiomeSettings(dissolveDuration);
  }

  // Plays the Supershot FX.
  public void Supershot() {
    if (Time.time - intervalEmoteSupershot > 0.2f) {
      intervalEmoteSupershot = Time.time;
      Player.Emote.Play(Emotes.Angry);
    }
    // Camera tilt.
    if (!supershotTilt.IsActive()) {
      supershotTilt = CameraFx.Tilt(Player.Instance.Rotable.Direction, FxData.Camera.Supershot).SetRecyclable(false);
    }
    DOTween.Kill(Player.Instance.Sprite.transform);
    Player.Instance.Sprite.transform.SetLocalX(0);
    Player.Instance.Sprite.transform.DOLocalMoveX(-0.1f, 0.1f).From();
  }

  /// <summary>
  /// Plays the specific FX when teleport starts.
  /// </summary>
  public void TeleportStart(bool shoModuleProc = true) {
    if (shoModuleProc) {
      Sounds.Play(Sfx.ModuleProc);
      particleTeleportProc.Play();
    }
    Sounds.Play(Sfx.TeleportLoad);
    particleTeleportLoad.Play();
  }

  /// <summary>
  /// Plays the specific FX when teleport stops.
  /// </summary>
  public void TeleportStop(bool interupt) {
    if (interupt) {
      Player.Emote.Play(Emotes.Shameful);
      Sounds.Play(Sfx.TeleportStop);
    }
    Sounds.Stop(Sfx.TeleportLoad);
    particleTeleportLoad.Stop();
  }

  /// <summary>
  /// Plays the specific FX on teleport.
  /// </summary>
  public Tweener Teleport() {
    Freeze();
    Sounds.Play(Sfx.Teleport);
    Sounds.Play(Sfx.ModuleProc);

    Fx.ShipDissolveOut(player, PowerSlowOutDuration);
    particleTeleport.Play();
    return Fx.ScreenBlack(1, 2, Ease.InCubic);
  }
  #region Transitions

  /// <summary>
  /// Initiates the transition movement.
  /// </summary>
  /// <returns>The transition's fade tween.</returns>
  /// <param name="transition">The transition taken.</param>
  public Tweener TransitionBegin(Transition transition) {
    switch (transition.Type) {
      case TransitionType.Doorway:
        player.SetSortingLayer(transition.Direction == Vector2.down ? SRSortingLayers.Shadows : SRSortingLayers.Block);
        TransitionEnter(transition.EntryPoint, transition.Direction, FxData.Transition.DurationEnter, transition.DestinationLocation != SRScenes.Overworld.name);
        break;
      case TransitionType.Hole:
        Sounds.Stop(Sfx.JumpLand);
        Sounds.Stop(Sfx.LandImpact);
        player.transform.DOMove(transition.transform.position, 0.2f).SetUpdate(true);
        Fx.ShipFall(player, false);
        break;
    }

    // Camera zoom in
    CameraManager.Instance.ZoomControl = FxData.Transition.ZoomIn;

    // Variables.
    float duration = FxData.Transition.FadeInDuration;
    float delay = FxData.Transition.FadeInDelay;

    // Post effects.
    PostProcessManager.Vignette(duration, 0).SetUpdate(true);

    // Hud
    UIManager.HUD.FadeOut(0);

    // Music
    bool sameBiome = transition.biomeTrigger == BiomeManager.Current;
    Debug.Log("sameBiome = " + sameBiome);
    if (!sameBiome) {
      Music.Fade(0, duration * .9f);
    }

    if (transition.DestinationLocation == SRScenes.Overworld.name) {
      PostProcessManager.WhiteBalance(duration, 0, 0).SetDelay(delay);
      PostProcessManager.BloomPulse(3.5f, duration * 3, 1f).SetDelay(delay);
      Fx.ScreenWhite(1, duration).SetDelay(delay).SetEase(Ease.InSine);
      return PostProcessManager.ColorAdjustements(duration, 0, 0, 0).SetEase(Ease.InSine).SetDelay(delay);
    } else {
      Fx.ScreenBlack(1, duration).SetDelay(delay).SetEase(Ease.InSine);
      return PostProcessManager.ColorAdjustements(duration, -20, 0, 0).SetEase(Ease.InSine).SetDelay(delay);
    }
  }

  public Tweener TransitionEnter(Transform entryPoint, Vector2 direction, float durationRef, bool scaleDown) {
    Sounds.Play(Sfx.TunnelDown);
    Tweener tween = player.transform.DOMove(entryPoint.position, durationRef).SetEase(Ease.Linear).SetUpdate(true);
    player.transform.DORotate(new Vector3(0, 0, Maths.VectorToAngle360(direction)), durationRef / 2f).SetUpdate(true);
    if (scaleDown) {
      player.transform.DOScale(FxData.Transition.ScaleDown, durationRef).SetEase(Ease.Linear).SetUpdate(true);
    }
    return tween;
  }

  /// <summary>
  /// Begins the transition to tunnel movement.
  /// </summary>
  /// <returns>The exit movement tween.</returns>
  /// <param name="destination">The destination's transition.</param>
  public Tweener TransitionExitTunnel(Tunnel destination) {
    player.transform.DOScale(1, FxData.Transition.DurationExitTunnel).SetEase(Ease.Linear).SetUpdate(true);
    return player.transform.DOMove(destination.EntryPoint.position, FxData.Transition.DurationExitTunnel).From().SetEase(Ease.Linear).SetUpdate(true);
  }

  /// <summary>
  /// Ends the transition.
  /// </summary>
  public void TransitionEnd() {
    player.SurfaceHandler.ClearFx();
    CameraManager.Instance.ZoomControl = 0;
    player.SetSortingLayer(SRSortingLayers.Ships);
    float delay = FxData.Transition.FadeOutDuration;
    UIManager.HUD.FadeIn(delay - FxData.UI.HudFadeDuration);
    Fx.ScreenWhite(0, delay);
    Fx.ScreenBlack(0, delay);
  }

  public Tweener TransitionFallInside(Transition destination) {
    float durationTransversal = FxData.Transition.FallDuration;
    player.SetSortingLayer(SRSortingLayers.ShipsTop);
    player.transform.SetY(destination.transform.position.y + 6f);
    player.transform.DOMoveY(destination.transform.position.y, durationTransversal).SetEase(Ease.InCubic).SetUpdate(true).OnComplete(() => {
      player.SetSortingLayer(SRSortingLayers.Ships);
      CameraFx.ShakePos(1f, 0.2f, 80);
      JumpLand();
    });
    return player.transform.DORotate(new Vector3(0, 0, 1500), durationTransversal, DG.Tweening.RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetUpdate(true);
  }
  #endregion

  public void Wobble() {
    Transform t = ExtensionsToGameObject.GetComponentNamed<Transform>(Player.Instance.gameObject, "TweenableWobble", true);
    t.DOKill();
    t.localScale = Vector3.one;
    float duration = 0.4f;
    float scale = 1.02f;
    t.DOScaleX(scale, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    t.DOScaleY(scale, duration).SetDelay(0.15f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
  }
}
