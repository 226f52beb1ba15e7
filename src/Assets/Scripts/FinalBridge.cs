/*
 * A Lock that shows a bridge once it is unlocked and deactivates its object once Dungeon5Destroyed
 * is set. UpdateState sets the resting look from Unlocked: either full scale, opaque sprites and
 * an enabled collider, or a shrunken, invisible bridge with no collider. Unlock stores the
 * object's name as a world flag and plays a two-step reveal on unscaled time: particles, shake and
 * sound at once, then four seconds later a grow and fade-in.
 */
using DG.Tweening;
using UnityEngine;

public class FinalBridge : Lock
{
    [SerializeField]
    private ParticleSystem[] particles;
    SpriteRenderer[] sprites;
    SpriteRenderer sprite;
    Collider2D bridgeCollider;
    Vector2 origin;

    protected override void Awake()
    {
        base.Awake();
        // Captured once so every game-state load puts the bridge back at its scene position and
        // unit scale.
        origin = transform.localPosition;
        sprite = gameObject.GetComponentNamed<SpriteRenderer>("Sprite", true);
        sprites = GetComponentsInChildren<SpriteRenderer>(true);
        bridgeCollider = GetComponent<Collider2D>();
    }
    protected override void OnGameStateLoaded()
    {
        base.OnGameStateLoaded();
        transform.localPosition = origin;
        transform.SetScale(1);
    }
    protected override void UpdateState()
    {
        gameObject.SetActive(!WorldState.Get(Ids.Dungeon5Destroyed));

        sprite.transform.SetScale(Unlocked? 1 : 0.85f);
        bridgeCollider.enabled = Unlocked;
        foreach (var sprite in sprites)
            sprite.SetAlpha(Unlocked? 1: 0);
    }
    public override void Unlock()
    {
        // The bridge becomes solid immediately, four seconds before it becomes visible.
        bridgeCollider.enabled = true;
        WorldState.Set(name, true);
        DOTween.Sequence().SetUpdate(true)
            .AppendCallback(() =>
            {
                foreach (var particle in particles)
                    particle.Play();
                CameraFx.ShakePos(4,0.05f);
                Sounds.Play(Sfx.FinalBridgeAppear);
            })
            .AppendInterval(4)
            .AppendCallback(() =>
            {
                Sounds.Play(Sfx.BridgeAppear,1,0.55f);
                Sounds.Play(Sfx.JunkerMoveLong,1,0.75f);
                CameraFx.ShakePos(4,0.2f);
                sprite.transform.DOScale(1, 4).SetEase(Ease.OutSine).SetUpdate(true);
                foreach (var sprite in sprites)
                {
                    sprite.material.DOKill();
                    sprite.DOFade(1, 4).SetUpdate(true);
                }
            });
    }
}
