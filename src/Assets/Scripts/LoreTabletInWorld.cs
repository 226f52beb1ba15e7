/*
 * An in-world lore tablet that is active only while the LorePickupGiven flag for its index is set.
 * NpcInteraction.TabletGiven with a matching index reveals it with a fade and particles. While a
 * collider overlaps it, the Interact input marks the tablet read and opens its localized text. The
 * static Current tracks which tablet owns the shared input prompt.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;

public class LoreTabletInWorld : MiniBehaviour
{
    static LoreTabletInWorld Current;

    //VARIABLES

    [SerializeField]
    int index;

    ParticleSystem particleReveal;

    SpriteRenderer glyph;
    bool touching;

    //INIT

    protected override void Awake()
    {
        base.Awake();
        glyph = GetComponent<SpriteRenderer>();
        particleReveal = GetComponentInChildren<ParticleSystem>();
        PlayerInputs.Interact += TryRead;
        NpcInteraction.TabletGiven += OnTabletGiven;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        PlayerInputs.Interact -= TryRead;
        NpcInteraction.TabletGiven -= OnTabletGiven;
    }
    private void TryRead()
    {
        // The message canvas must be below 0.2 alpha, so a press is ignored while a previous
        // message is still fading out.
        if (touching && !UIManager.TextMessage.IsOpen && UIManager.TextMessage.Canvas.alpha < 0.2f)
        {
            Player.Instance.InputPromptLiteRight.PopOut();
            WorldState.Set(Ids.LoreTabletRead + index, true);
            SteamIntegration.CheckLoreRead();
            UIManager.TextMessage.Pop(Loc.Get("Dialogs/" + Ids.LoreTablet + index, true, 0), null, true, 0.5f, true, false);
        }
    }

    protected override void OnGameStateLoaded()
    {
        UpdateState();
    }
    private void OnTabletGiven(int index)
    {
        // Every tablet handles every TabletGiven event, so the player is re-enabled even when the
        // index does not match.
        Player.Instance.SetActive(true);
        if (this.index == index)
            Unlock();
    }

    //COLLISIONS

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Current = this;
        touching = this;
        Player.Instance.InputPromptLiteRight.PopIn(Ids.Interact, Ids.Read);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        touching = false;
        // Only the tablet that last set Current hides the prompt, so leaving one tablet does not
        // clear a prompt shown by another.
        if (Current == this)
        {
            Current = null;
            Player.Instance.InputPromptLiteRight.PopOut();
        }
    }

    //FUNCTION

    public void Unlock()
    {
        UpdateState();
        glyph.DOKill();
        glyph.SetAlpha(0);
        glyph.DOFade(1, 1);
        particleReveal.Play();
        Sounds.Play(Sfx.TabletReveal);
    }
    void UpdateState()
    {
        gameObject.SetActive(WorldState.Get(Ids.LorePickupGiven + index));
    }
}
