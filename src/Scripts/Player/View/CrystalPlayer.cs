/*
 * Runs the player's escape from the prison crystal. The component stays disabled until the intro
 * message ends. After that, each move input in a new direction chips the crystal, shakes the
 * player and the crystal, and raises the master low-pass cutoff by 25. Destroying the crystal
 * returns the player to its start point, clears the crystalized state and reactivates the player.
 */
using UnityEngine;
using DG.Tweening;

public class CrystalPlayer : MiniBehaviour
{
    private const float IntervalMin = 0.1f;

    private Destroyable crystal;
    private Vector2 playerOrigin;
    private Vector2 origin;
    private Vector2 lastTilt;
    private float interval;

    protected override void Awake()
    {
        base.Awake();

        crystal = GetComponentInChildren<Destroyable>(true);
        origin = transform.position;
        enabled = false;

        crystal.Destroyed += OnCrystalDestroyed;
        GameManager.IntroMsgEnded += OnIntroMsgEnded;
    }

    protected override void OnGameStateLoaded()
    {
        if (PlayerState.Crystalized)
        {
            // The crystal is restored here, but input takes effect only once OnIntroMsgEnded
            // enables this component.
            crystal.Restore(false, false);
        }
        else enabled = false;
    }

    private void OnIntroMsgEnded()
    {
        enabled = true;
        interval = 0f;
        Player.Instance.InputPrompt.PopIn("Move", "");
    }

    private void OnCrystalDestroyed()
    {
        Music.PlayBiome(Biome.Cave);
        Player.Instance.transform.position = playerOrigin;
        Sounds.Play(Sfx.EarRing, 1f);
        Sounds.Fade(Sfx.EarRing, 0f, 3.1f, true);
        NpcFx.PrisonCrystalDestroyed(transform);

        PlayerState.SetCrystalized(false);
        Player.Instance.SetActive(true, false);
        Fx.SetAudioFxToNormal();
    }

    protected override void MiniUpdate()
    {
        if (PauseManager.IsPaused) return;

        // Unscaled time keeps the 0.1 s tilt spacing independent of Time.timeScale.
        interval += Time.unscaledDeltaTime;

        if (!crystal.IsDestroyed)
        {
            // Velocity is zeroed every frame, so the player stays pinned while the crystal holds.
            Player.Instance.Rigid.angularVelocity = 0f;
            Player.Instance.Rigid.velocity = Vector2.zero;

            // Only the first matching direction counts, checked in the order right, left, up,
            // down.
            if (PlayerInputs.Move.x > .7f) { Tilt(Vector2.right); return; }
            if (PlayerInputs.Move.x < -.7f) { Tilt(Vector2.left); return; }
            if (PlayerInputs.Move.y > .7f) { Tilt(Vector2.up); return; }
            if (PlayerInputs.Move.y < -.7f) { Tilt(Vector2.down); return; }
        }
        else enabled = false;
    }

    private void Tilt(Vector2 direction)
    {
        // Repeating a direction does nothing, so the player must alternate. For example, right,
        // right, left damages the crystal twice.
        if (lastTilt != direction && interval >= IntervalMin)
        {
            Sounds.Play(Sfx.ImpactCriticTing, 1.5f);
            Fx.MasterLowPass.cutoffFrequency += 25f;
            interval = 0;
            lastTilt = direction;
            crystal.GetDamaged(1);
            // The shake grows as HP drops: an HpRatio of 1 gives 0.1, and 0.5 gives 0.55.
            Vector2 playerDir = direction * (1f - crystal.HpRatio * .9f);

            // The start position is captured on the first tilt only.
            if (playerOrigin == Vector2.zero) playerOrigin = Player.Position;
            Player.Instance.transform.DOKill();
            Player.Instance.transform.position = playerOrigin;
            Player.Instance.transform.SetEulerZ(90f);
            // From() jumps the player to the origin plus the offset and eases back to the origin.
            // SetUpdate(true) runs the tween on unscaled time.
            Player.Instance.transform.DOMove(playerOrigin + playerDir, .4f)
                .SetEase(Ease.OutBack).From().SetUpdate(true);

            crystal.transform.position = origin;
            crystal.transform.DOLocalMove(playerDir * .35f, .4f)
                .SetEase(Ease.OutBack).From().SetUpdate(true);
        }
    }
}
