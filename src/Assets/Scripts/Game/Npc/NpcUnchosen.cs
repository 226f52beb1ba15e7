/*
 * An NPC the player has to approach several times. Its state runs None, Wait, Greet, Flee and back
 * to Wait. Coming close while it waits starts Greet, a timed sequence that freezes the player and
 * then calls Flee, which tweens the NPC to a new target. FleeEnd then increments fleeCount. Once
 * fleeCount passes NbFlee, the next greet plays a reveal, and the escape that follows clears the
 * world flag and deactivates the object. The purple variant moves away from the player and lets
 * them get closer as it calms; the snow variant hops between the snowFleePoint positions.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NpcUnchosen : Npc
{
    private enum State { None, Wait, Greet, Flee }

    [SerializeField]
    private ParticleSystem particleReveal;
    [SerializeField]
    private Transform[] snowFleePoint;

    private Vector2 originLocalPos;
    private Vector2 targetLocalPos;
    private State state;
    private Int32 fleeCount;

    private Int32 NbFlee
    {
        // With four snow points NbFlee is 3, so in Flee fleeCount 0 to 3 index the points 0 to 3.
        get { return this.Id == NpcIds.UnchosenPurpleSnow ? this.snowFleePoint.Length - 1 : 3; }
    }

    private Single CalmRatio
    {
        // Runs from 0 to 1 while fleeCount is at most NbFlee, e.g. 2 of 3 gives 0.667, and goes
        // above 1 after that.
        get { return this.fleeCount / (Single)NbFlee; }
    }

    protected override void Awake()
    {
        base.Awake();
        this.originLocalPos = this.targetLocalPos = this.transform.localPosition;
    }

    protected override void OnGameStateLoaded()
    {
        base.OnGameStateLoaded();
        this.fleeCount = 0;
        // An unfreed NPC stays in None, so MiniUpdate ignores it until Free is called.
        this.state = Freed ? State.Wait : State.None;
        this.transform.localPosition = this.originLocalPos;
        // Stops any earthquake left running by an earlier escape of the purple variant.
        Fx.Dungeon5EarthQuakeStop();
    }

    public void Free(Vector2 position)
    {
        UpdateState();
        this.fleeCount = 0;
        this.state = State.Wait;
        this.transform.position = position;
    }

    private void Greet()
    {
        // The player stays inactive until Flee turns them back on, so the Wait check can't start a
        // second greet during the sequence.
        Player.Instance.SetActive(false);
        this.state = State.Greet;
        Player.View.LookAt(this.transform, 0.5f, Ease.InOutSine);

        DOTween.Sequence().SetId(Fx.ToKillOnLoad)
            .AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.Surprised);
            }).AppendInterval(0.8f)
            .AppendCallback(() =>
            {
                NpcFx.Greet(Tweenable, Id);
                // The shake strength is 0.06 at CalmRatio 0 and falls to zero at CalmRatio 0.6.
                Tweenable.DOShakePosition(20, (0.2f - CalmRatio / 3) * 0.3f, 40, 90);

                // This is true only after FleeEnd has run NbFlee+1 times; the final greet replaces
                // the slow shake with a short, strong one.
                if (this.fleeCount > NbFlee)
                {
                    this.particleReveal.Play();
                    if (Id == NpcIds.UnchosenPurple)
                    {
                        Fx.Dungeon5EarthQuake();
                    }
                    Tweenable.DOKill();
                    Tweenable.DOShakePosition(1, 0.3f, 20, 90);
                    Sounds.Play(Sfx.BossFinalAppear, 0.5f, 2.2f);
                }
            })
            .AppendInterval(1f)
            .AppendCallback(Flee);
    }

    private void Flee()
    {
        Player.Instance.SetActive(true);
        this.state = State.Flee;

        Single duration = 1;
        Ease ease = Ease.InOutSine;
        if (Id == NpcIds.UnchosenPurple)
        {
            // The escape sends the NPC 175 units below its origin in a linear ten-second tween.
            var escape = this.fleeCount > NbFlee;
            duration = escape ? 10 : 1;
            ease = escape ? Ease.Linear : Ease.InOutSine;
            if (escape)
            {
                this.targetLocalPos = this.originLocalPos + Vector2.down * 175;
                Player.Emote.Play(Emotes.Shameful, 0.5f);
                Fx.HurtPlayerEarthQuake(true);
            }
            else if (this.fleeCount < NbFlee)
            {
                // It steps 6.5 units away from the player at CalmRatio 0, or 3.25 units at
                // CalmRatio 1; once it is more than 18 units from its parent's origin, it heads
                // back to local zero instead.
                Vector3 moveDirection = -AIHelper.ToPlayer(this.transform).normalized * 6.5f * (1 - this.CalmRatio / 2f);
                var distToCenter = this.transform.localPosition.magnitude;
                this.targetLocalPos = distToCenter > 18 ? Vector2.zero : (Vector2)(this.transform.localPosition + moveDirection);
            }
            else if (this.fleeCount == NbFlee)
            {
                this.targetLocalPos = this.originLocalPos;
            }
        }
        if (Id == NpcIds.UnchosenPurpleSnow)
        {
            // Past the last point the previous target is kept. Hops longer than 5 units move
            // linearly at 22 units per second, e.g. 11 units takes 0.5 s, and a distance under 0.1
            // finishes at once.
            this.targetLocalPos = this.fleeCount <= this.snowFleePoint.Length - 1 ? (Vector2)this.snowFleePoint[this.fleeCount].localPosition : this.targetLocalPos;
            var distance = (this.targetLocalPos - (Vector2)this.transform.localPosition).magnitude;
            ease = distance > 5 ? Ease.Linear : Ease.InOutSine;
            duration = distance > 5 ? distance / 22 : distance < 0.1f ? 0 : 1;
        }

        this.transform.DOLocalMove(this.targetLocalPos, duration, false)
            .SetEase(ease).SetId(Fx.ToKillOnLoad)
            .OnComplete(FleeEnd);
    }

    private void FleeEnd()
    {
        // The check uses fleeCount before the increment: with NbFlee 3, flees at counts 0 to 3
        // return to Wait and the one at count 4 ends the encounter.
        if (this.fleeCount <= NbFlee)
        {
            this.state = State.Wait;
        }
        else
        {
            // Clearing the flag makes Freed false, so later loads keep the NPC in None; the snow
            // variant lingers three seconds before vanishing.
            WorldState.Set(ExtensionsToObject.Str(Id), false);
            DOVirtual.DelayedCall((Id == NpcIds.UnchosenPurpleSnow ? 3 : 0)
                , () => { gameObject.SetActive(false); })
                .SetId(Fx.ToKillOnLoad);
        }
        this.fleeCount++;
    }

    protected override void MiniUpdate()
    {
        if (this.state == State.Flee)
        {
            Vector2 dirToTarget = this.targetLocalPos - (Vector2)this.transform.localPosition;
            // During regular flees, once within 8 units of the target it turns to face the player
            // instead of its direction of travel.
            Vector2 newDir = this.fleeCount <= NbFlee && dirToTarget.magnitude < 8f ? AIHelper.ToPlayer(this.transform) : dirToTarget.normalized;
            this.Rotable.RotateTowards(newDir);
        }

        if (this.state == State.Wait)
        {
            Single distance = Vector2.Distance(Player.Position, this.transform.position);
            if (distance < this.DistanceLook)
            {
                this.Rotable.RotateTowards(AIHelper.ToPlayer(this.transform));
            }

            // For the purple variant the greet radius shrinks from 5 to 2.5 as CalmRatio goes from
            // 0 to 1.
            Single distanceGreet = Id == NpcIds.UnchosenPurple ? 5f - this.CalmRatio * 2.5f : this.DistanceGreet;
            if (distance < distanceGreet && Player.Instance.Active)
            {
                Greet();
            }
        }
    }
}
