/*
 * Plays a reunion cutscene when the player enters the trigger after every listed NPC is freed,
 * then moves the reward pickup to this spot. On each game state load, the pickup goes back to its
 * origin.
 */
using DG.Tweening;
using UnityEngine;

public class MovePickupWhenFreed : MiniBehaviour
{
    [SerializeField] private Npc[] npcToFree = null;
    [SerializeField] private Pickup pickup = null;

    private ParticleSystem particleReward;

    private bool allFreed
    {
        get
        {
            foreach (Npc npc in npcToFree)
            {
                // An empty array counts as all freed.
                if (npc.Freed == false) return false;
            }

            return true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        particleReward = GetComponentInChildren<ParticleSystem>();
    }

    protected override void OnGameStateLoaded()
    {
        pickup.transform.position = pickup.Origin;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!pickup.Owned && allFreed)
        {
            Player.Instance.SetActive(false, false);

            // The sequence uses unscaled time; with two NPCs, it runs 1.5 + 1.5 + 2 × 1 + 5 = 10 s
            // before the player regains control.
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            sequence.Append(Player.View.MoveTo(transform.position, new Vector3(0f, 0f, -90f), 1.5f, Ease.OutSine));
            sequence.AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.Question);
            });
            sequence.AppendInterval(1.5f);

            foreach (Npc npc in npcToFree)
            {
                // Each iteration's callback captures its own npc, so each NPC gets its own happy
                // effect in turn.
                sequence.AppendCallback(() =>
                {
                    NpcFx.Happy(npc.Tweenable, npc.Id);
                });
                sequence.AppendInterval(1f);
            }
            sequence.AppendCallback(() =>
            {
                Sounds.Play(Sfx.FamillyReunited);
                particleReward.Play();
            });
            sequence.AppendInterval(5f);
            sequence.AppendCallback(() =>
            {
                SteamIntegration.UnlockAchievement(Achievements.ReuniteFamilly);
                Player.Instance.SetActive(true, false);
                // The pickup only becomes reachable here, at the end of the sequence.
                pickup.transform.position = transform.position;
            });
        }
    }
}
