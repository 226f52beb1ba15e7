/*
 * Door lock drawn as an upper and a lower sliced sprite that shrink when open. Loaded state sets
 * their sizes directly, while Unlock saves the state and leaves the opening animation to
 * Fx.DoorAnim.
 */
using UnityEngine;

public class DoorLocked : Lock
{
    [SerializeField] private bool wide;
    [SerializeField] private bool horizontal;
    public bool Horizontal => horizontal;
    public SpriteRenderer SpriteAbove { get; private set; }
    public SpriteRenderer SpriteUnder { get; private set; }
    public BoxCollider2D TriggerForTimer { get; private set; }
    public ParticleSystem ParticlesRaceWon { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        SpriteAbove = gameObject.GetComponentNamed<SpriteRenderer>("Above");
        SpriteUnder = gameObject.GetComponentNamed<SpriteRenderer>("Under");
        TriggerForTimer = gameObject.GetComponentNamed<BoxCollider2D>("TriggerForTimer");
        ParticlesRaceWon = gameObject.GetComponentNamed < ParticleSystem>("ParticlesRaceWon");
    }

    /// <summary>
    /// Horizontal doors change only width and vertical doors only height; the other axis keeps the
    /// sprite's current size. Example: a vertical wide door's lower part gets height 1.15 when open
    /// and 2.85 when closed.
    /// </summary>
    public Vector2 GetDoorPartSize(bool above, bool open)
    {
        var sprite = above ? SpriteAbove : SpriteUnder;

        if (horizontal)
        {
            return new Vector2(open ? 0.76f : (wide ? 2.84f : 1.77f),
            sprite.size.y);
        }

        var vals = above ?
        (wide ? new Couple(0.65f, 2.85f) : new Couple(0.65f, 1.7f)) :
        (wide ? new Couple(1.15f, 2.85f) : new Couple(1.15f, 2.1f));

        return new Vector2(sprite.size.x, open ? vals.Min : vals.Max);
    }

    protected override void UpdateState()
    {
        SpriteAbove.size = GetDoorPartSize(true, Unlocked);
        SpriteUnder.size = GetDoorPartSize(false, Unlocked);
    }

    public override void Unlock()
    {
        WorldState.Set(name, true);
        Fx.DoorAnim(this, true);
    }
}
