/*
 * One boss component with a sequence of damage states, each a sprite. Restore starts it at the
 * last state and finds its shadows, and each ReduceState call from Boss steps down one state,
 * plays a destruction effect and, at state 0 or below, marks it fully destroyed. The collider
 * stays enabled only above state 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossPart : MiniBehaviour {

    [SerializeField] private bool hideShadowOnDestroyed;
    [SerializeField] private bool deactivateOnDestroy;
    [SerializeField] private bool fxOnTransform;
    [SerializeField] private bool dontPlayFxDestroyed;
    [SerializeField] private BossPartData[] states;

    private Collider2D coll;
    private Boss boss;
    public int CurrState { get; private set; }
    public bool IsFullyDestroyed { get; private set; }
    public SpriteRenderer Sprite { get; private set; }

    private Vector2 localPosOrigin;

    private List<SpriteShadow> shadows;

    #region UNITY

    protected override void Awake() {
        base.Awake();
        localPosOrigin = transform.localPosition;
        boss = GetComponentInParent<Boss>();
        coll = GetComponent<Collider2D>();
        Sprite = GetComponent<SpriteRenderer>();
        if(Sprite == null) {
            Sprite = GetComponentInChildren<SpriteRenderer>(true);
        }
    }

    protected override void OnGameStateLoaded() {
        Restore();
    }

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Decrements before UpdateState reads states[CurrState], so calling it past state 0 indexes
    /// below the array. It also snaps the part back to its original local position.
    /// </summary>
    public void ReduceState() {
        CurrState--;
        UpdateState();
        transform.localPosition = localPosOrigin;
        if(!dontPlayFxDestroyed) {
            Fx.GetDestroyed(boss.Destroyable, boss, null, true, fxOnTransform ? transform : null);
        }

        // Shadows are hidden only when the part was set up with hideShadowOnDestroyed.
        if(CurrState <= 0) {
            IsFullyDestroyed = true;
            if(shadows != null && hideShadowOnDestroyed) {
                SetShadow(false);
            }
        }
    }

    /// <summary>
    /// Looks up sibling SpriteShadow objects named after the sprite plus "Shadow" before resetting,
    /// so Sprite must already be set by Awake.
    /// </summary>
    public void Restore() {

        shadows = transform.parent.gameObject.GetComponentsNamed<SpriteShadow>(Sprite.name + "Shadow");
        if(shadows != null) {
            SetShadow(true);
        }
        transform.localPosition = localPosOrigin;

        IsFullyDestroyed = false;
        // The highest index is the intact state. With 3 sprites, a part starts at 2 and takes two
        // reductions to reach 0.
        CurrState = states.Length - 1;
        UpdateState();
    }

    #endregion PUBLIC METHODS

    #region PRIVATE METHODS

    private void SetShadow(bool active) {
        foreach(var s in shadows) {
            s.gameObject.SetActive(active);
        }
    }

    private void UpdateState() {
        // The part is hidden only at state 0, and only when deactivateOnDestroy is set.
        gameObject.SetActive(!deactivateOnDestroy || CurrState != 0);
        if(coll != null) {
            coll.enabled = CurrState > 0;
        }
        Sprite.sprite = states[CurrState].Sprite;
    }

    #endregion
}
