/*
 * Runs the final boss door. Each crystal sprite is shown when its "Dungeon{n}CrystalBoss" flag is
 * set in WorldState. When the player enters the trigger while the door is closed and every flag is
 * set, the player is deactivated and a tween sequence plays: it pulses each crystal in turn,
 * slides both door halves apart, then calls EndOpening. EndOpening disables the halves' colliders,
 * stores the open state under the object's name and reactivates the player. OnGameStateLoaded
 * rebuilds positions and visibility from WorldState.
 */
using DG.Tweening;
using UnityEngine;

public class BossDoorFinal : MiniBehaviour
{
    [SerializeField] private SpriteRenderer[] crystalsBoss;
    [SerializeField] private ParticleSystem particleOpen;

    private Collider2D doorRight;
    private Collider2D doorLeft;
    private Vector2 origin;
    /// <summary>
    /// Captured in Awake so that OnGameStateLoaded can undo the slides made by OpenAnimation.
    /// </summary>
    private Vector2 originRight, originLeft;
    public static BossDoorFinal Instance { get; private set; }
    public Transform MidPoint;
    public bool Open => WorldState.Get(name);

    /// <summary>
    /// Sprite i maps to flag "Dungeon(i+1)CrystalBoss", so three sprites check Dungeon1 to
    /// Dungeon3; an empty array returns true.
    /// </summary>
    bool hasAllCrystalBoss
    {
        get
        {
            for (int i = 0; i < crystalsBoss.Length; i++)
            {
                if (!WorldState.Get("Dungeon" + (i + 1) + "CrystalBoss")) return false;
            }
            return true;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        origin = transform.localPosition;
        doorRight = gameObject.GetComponentNamed<Collider2D>("DoorRight");
        doorLeft = gameObject.GetComponentNamed<Collider2D>("DoorLeft");
        originRight = doorRight.transform.localPosition;
        originLeft = doorLeft.transform.localPosition;
    }

    protected override void OnGameStateLoaded()
    {
        transform.localPosition = origin;
        transform.SetScale(1);
        // The whole door stays hidden once Dungeon5Destroyed is set.
        gameObject.SetActive(!WorldState.Get("Dungeon5Destroyed"));
        UpdateView();
        // Only a closed door keeps active halves; positions and colliders are reset because
        // EndOpening disabled the colliders.
        doorRight.gameObject.SetActive(!Open);
        doorLeft.gameObject.SetActive(!Open);
        doorRight.transform.localPosition = originRight;
        doorLeft.transform.localPosition = originLeft;
        doorRight.enabled = true;
        doorLeft.enabled = true;
    }
    private void UpdateView()
    {
        for (int i = 0; i < crystalsBoss.Length; i++)
        {
            crystalsBoss[i].enabled = WorldState.Get("Dungeon" + (i + 1) + "CrystalBoss");
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player") && !Open && hasAllCrystalBoss)
        {
            
            // The player stays inactive for the whole sequence until EndOpening runs.
            Player.Instance.SetActive(false);
            OpenAnimation();
        }
    }
    void EndOpening()
    {
        CameraFx.ShakePos(1f, 0.1f, 10);
        InputRumble.Instance.Rumble(FxData.RumbleBossDoorEnd);
        Fx.DoorBossOpenEnd(3f);
        doorRight.enabled = false;
        doorLeft.enabled = false;
        // Setting this flag makes Open true, so the trigger will not start another opening.
        WorldState.Set(name, true);
        Player.Instance.SetActive(true);

    }
    public void SocketTheNewKey()
    {
        for (int i = 0; i < crystalsBoss.Length; i++)
        {
            var sprite = crystalsBoss[i];
            var hasCrystal = WorldState.Get("Dungeon" + (i + 1) + "CrystalBoss");
            // Only crystals that are flagged but not yet shown get the pop, so calling this again
            // does not replay earlier ones.
            if (hasCrystal && !sprite.enabled)
            {
                sprite.enabled = hasCrystal;
                CameraFx.ShakePos(2f, 0.35f, 25);
                sprite.transform.DOScale(0.8f, 1f).From().SetEase(Ease.OutBack);

                ParticleMaster.Play(Particles.CrystalBossKeyActivation, sprite.transform.position);
            }
        }
    }
    public Sequence OpenAnimation()
    {
        Sounds.Play(Sfx.PickupInteraction);

        // SetUpdate(true) runs the sequence on unscaled time, so it still plays when timeScale is
        // zero.
        var seq = DOTween.Sequence().SetUpdate(true);
        var index = 0;
        foreach (var sprite in crystalsBoss)
        {
            // A per-iteration copy is captured by the callback; pitch rises 0.05 per crystal,
            // giving 0.95, 1.0, 1.05 for three.
            var _index = index;
            seq.AppendInterval(0.4f).AppendCallback(() =>

            {
                Sounds.Play(Sfx.CrystalBossKeyValidation, 1f,0.95f + (_index/20f));
                ParticleMaster.Play(Particles.CrystalBossKeyActivation, sprite.transform.position);
            }).Append(sprite.transform.DOScale(0.9f, 0.1f).SetEase(Ease.OutCubic))
                .Append(sprite.transform.DOScale(1, 0.6f).SetEase(Ease.OutBack));
            index++;
        }
       
        seq.AppendInterval(1).AppendCallback(() =>
        {
            particleOpen.Play();
            Sounds.Play(Sfx.BossFinalDoorOpen);
            InputRumble.Instance.Rumble(FxData.RumbleBossDoor);
            CameraFx.ShakePos(4f, 0.10f, 40);
        }).Append(doorRight.transform.DOLocalMoveX(4.9f, 4.5f).SetEase(Ease.InSine))
    .Join(doorLeft.transform.DOLocalMoveX(-5, 4.5f).SetEase(Ease.InSine))
    .AppendCallback(EndOpening);
        


        return seq;
    }
}
