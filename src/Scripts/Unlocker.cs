/*
 * Spends a key when the player steps on this switch. Once every switch in its group is pressed, it
 * unlocks one or two locks, optionally after a camera travel to the first one. The activated flag
 * records a press and is reset on game load and on player restore, so group progress is lost at
 * those points. UpdateView and UpdateSignal show whether the switch can still be pressed, and the
 * signal is refreshed whenever the player's keys change. Switches marked DemoWishlist or
 * DemoFeedback skip all key logic and instead open an external page.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Unlocker : MiniBehaviour, IUnlocker
{
    [SerializeField] float timeAtDestinationCoef = 1;
    [SerializeField] bool travelingToTarget = true;
    /// <summary>
    /// The other switches that must also be pressed; an empty array lets the first press unlock
    /// straight away.
    /// </summary>
    [SerializeField] Unlocker[] group;
    [SerializeField] KeyUse keyUse;
    [SerializeField] Lock target;
    [SerializeField] Lock targetBis;
    [SerializeField] bool hideSignal;
    [SerializeField] bool DemoWishlist;
    [SerializeField] bool DemoFeedback;

    ParticleSystem signal;
    Collider2D coll;
    bool activated;

    Transform IUnlocker.transform
    {
        get
        {
            return base.transform;
        }
    }

    public Lock Target => target;
    public Lock TargetBis => targetBis;
    public SpriteRenderer SpriteTop { get; private set; }

    public SpriteRenderer SpriteBot { get; private set; }
    public bool PressedDemo { get; set; } = false;

    protected override void Awake()
    {
        base.Awake();
        this.coll = GetComponent<Collider2D>();
        if (this.target == null)
            Debug.LogWarning($"{name} doesn't have a target to unlock");

        signal = gameObject.GetComponentNamed<ParticleSystem>("SignalUnlocker");
        SpriteBot = gameObject.GetComponentNamed<SpriteRenderer>("Bot");
        SpriteTop = gameObject.GetComponentNamed<SpriteRenderer>("Top");

        // Subscribed once here, so the signal follows key pickups and key use as they happen.
        PlayerState.KeysChanged += UpdateSignal;
    }

    protected override void OnGameStateLoaded()
    {
        activated = false;
        coll.enabled = true;
        UpdateView();
    }

    protected override void OnPlayerRestored()
    {
        activated = false;
        UpdateView();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && DemoWishlist)
        {
            // PressedDemo limits each demo switch to one use until something sets it back to
            // false.
            if (PressedDemo) return;

            SteamAPI.Instance.OpenSteamPage();
            Fx.UnlockerActivated(this, keyUse);
            PressedDemo = true;
            UpdateSignal();
            return; 
        }
        
        else if (collision.CompareTag("Player") && DemoFeedback)
        {
            if (PressedDemo) return;

            Application.OpenURL("https://feedback.example/form");
            Fx.UnlockerActivated(this, keyUse);
            PressedDemo = true;
            UpdateSignal();
            return; 
        }

        // Apart from the demo cases, only the player counts, and the press is ignored if the
        // target is missing or already open or this switch is already pressed, so no key is spent
        // twice.
        if (!collision.CompareTag("Player") || this.target == null || this.target.Unlocked || activated)
            return;

        if (keyUse == KeyUse.Normal)
        {
            // Normal and boss keys are counted per dungeon and consumed; with zero keys of the
            // needed kind the press does nothing.
            if (PlayerState.DungeonKeys[LocationManager.DungeonIndex] > 0)
                PlayerState.SetDungeonKeys(-1);
            else
                return;
        }
        else if (keyUse == KeyUse.Boss)
        {
            if (PlayerState.DungeonBossKeys[LocationManager.DungeonIndex] > 0)
                PlayerState.SetDungeonBossKeys(-1);
            else
                return;
        }
        else if (keyUse != KeyUse.None && !PlayerState.UniqueKeys[keyUse])
        {
            // Unique keys only have to be held and are not consumed; without one the press is
            // refused.
            return;
        }

        activated = true;
        UpdateView();

        Fx.UnlockerActivated(this, keyUse);

        // if all linked unlockers are activated...
        var allDone = true;
        // This switch was marked activated just above, so the loop effectively waits only on the
        // other group members.
        foreach (var unlocker in group)
        {
            if(!unlocker.activated)
                allDone = false;
        }

        // ... unlock linked locks
        if(allDone)
        { 
            if(travelingToTarget)
            {
                CameraManager.Instance.Traveling(target.transform.position, FxData.Traveling.Unlock, UnlockTarget, timeAtDestinationCoef);
            }
            else
            {
                UnlockTarget();
            }
        }


    }

    void UnlockTarget()
    {
        target.Unlock();
        // targetBis is optional and is opened together with the main target.
        if(targetBis)
            targetBis.Unlock();

        UpdateView();
    }

    void UpdateSignal()
    {
        if (DemoWishlist || DemoFeedback)
        {
            signal.gameObject.SetActive(!PressedDemo);
            return;
        }

        if (target == null  ) return;

        // A keyless switch counts as available while its target is still locked; keyed switches
        // need a matching key in hand.
        bool keyAvail = (keyUse == KeyUse.None && !target.Unlocked)
            || (keyUse == KeyUse.Normal && PlayerState.DungeonKeys[LocationManager.DungeonIndex] > 0)
            || (keyUse == KeyUse.Boss && PlayerState.DungeonBossKeys[LocationManager.DungeonIndex] > 0)
            || PlayerState.UniqueKeys[keyUse];

        // The signal shows only when a press would actually work right now and hideSignal is off.
        signal.gameObject.SetActive(!hideSignal && !target.Unlocked && keyAvail && !activated); 
            
    }

    void UpdateView()
    {
        UpdateSignal();

        // locked is true when the switch is finished or unusable: no target, target already open,
        // or switch already pressed.
        bool locked = target == null || target.Unlocked || activated;

        // Key-operated switches only show their top sprite once the target is open, and they leave
        // the bottom sprite as it is.
        if (keyUse != KeyUse.None)
        {
            if (target != null)
                this.SpriteTop.SetAlpha(target.Unlocked ? 1 : 0);
            return;
        }
        SpriteTop.color = locked ? Color.gray : Color.white;
        // A usable keyless switch sits raised by 0.11 in white; a finished one drops to 0 and
        // turns grey, and the line below then hides both sprites.
        SpriteTop.transform.SetLocalY(locked ? 0f : 0.11f);

        SpriteBot.enabled = SpriteTop.enabled = !locked;
    }


}
