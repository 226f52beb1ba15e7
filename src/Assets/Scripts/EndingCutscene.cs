/*
 * Runs the ending sequence when the Dungeon5Destroyed flag is set, CreditSeen is not, and the
 * player comes within radius of this object. Begin freezes the player and camera control and
 * scatters the spirits. Each stage then schedules its tweens and chains to the next with a delayed
 * call: TinyNpcGreet, Dezoom, BigFinal, PlayerFinalEmote, End. End raises Ended, but IsRunning
 * stays true until Credits.Ended calls OnCreditEnded, which restores the HUD and the spirit and
 * NPC states.
 */
using DG.Tweening;
using System;
using TypeSafe;
using UnityEngine;
using Random = UnityEngine.Random;

public class EndingCutscene : MiniBehaviour
{
    //PROPERTIES

    public static EndingCutscene Instance
    {
        get;
        private set;
    }
    public static bool IsRunning
    {
        get;
        private set;
    }
    public static Action Ended;
    //VARIABLE

    [SerializeField]
    private NpcDezoomData[] npcs;
    [SerializeField]
    private NpcTinyTown[] spirits;
    [SerializeField]
    private float radius;
    /// <summary>
    /// Cached in Awake so the per-tick distance test can compare squared magnitudes and skip a
    /// square root.
    /// </summary>
    float radiusSquared;
    //INIT

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        Credits.Ended += OnCreditEnded;
        radiusSquared = radius * radius;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Credits.Ended -= OnCreditEnded;
    }
    protected override void MiniUpdate()
    {
        bool condition = WorldState.Get(Ids.Dungeon5Destroyed) && !WorldState.Get(Ids.CreditSeen);
        // IsRunning keeps Begin from running again while the sequence plays; only OnCreditEnded
        // clears it.
        if (IsRunning == false && condition)
            if ((Player.Position - transform.position).sqrMagnitude < radiusSquared)
                Begin();
    }

    //FUNCTION

    private void Begin()
    {
        UIManager.HUD.Deactivate();
        CameraManager.Instance.enabled = false;
        CameraManager.Camera.orthographicSize = 2.5f;
        CameraManager.Camera.transform.localPosition = ExtensionsToVector.CamPos(Vector3.zero);
        // Kills any pending reactivation left by a CameraTrigger freeze, which would otherwise
        // re-enable the player mid-cutscene.
        DOTween.Kill(Fx.TweenDelayPlayerActivation);

        IsRunning = true;
        Sounds.StopLoop(Sfx.TownSing);
        Music.SetSettingVolume(1);
        Music.Play(Clips.Ending, true);
        Player.Instance.SetActive(false);
        foreach (var item in spirits)
        {
            item.FireflyMove.enabled = false;
            // Pushes each spirit out along its origin offset by an integer factor from 5 to 9,
            // because the int overload of Random.Range excludes 10. For example, origin (1, 2)
            // times 7 gives (7, 14), and TinyNpcGreet later flies the spirit back in.
            item.transform.localPosition = item.OriginLocalPos * Random.Range(5,10);
            item.transform.eulerAngles = item.OriginEulerAngle;
            item.UpdateState();
        }
        foreach (var item in npcs)
        {
            item.npc.DistanceLook = 25;
            item.npc.UpdateState();
        }
        TinyNpcGreet();
    }
    private void TinyNpcGreet()
    {
        float totalDuration = 6.5f;
        float appearDuration = 3;
        CameraManager.Camera.DOOrthoSize(3.5f, totalDuration).SetEase(FxData.Curve.TinyEase);
        for (int i = 0; i < spirits.Length; i++)
        {
            // Start times are spread over appearDuration by array index. With 4 spirits, index 2
            // starts at 0.5 * 3 = 1.5 s plus up to 0.3 s of jitter. Its greet fires 2 s later,
            // when the 2 s move and rotate tweens finish.
            float t = (float)i / spirits.Length;
            NpcTinyTown tiny = spirits[i];
            if (tiny.Freed )
            {
                float delay = Random.Range(0, 0.3f);
                DOVirtual.DelayedCall(t * appearDuration + delay, () =>
                {
                    tiny.transform.DOLocalMove(tiny.OriginLocalPos, 2).SetEase(Ease.InOutSine);
                });
                DOVirtual.DelayedCall(t * appearDuration + delay, () =>
                {
                    tiny.transform.DORotate(tiny.OriginEulerAngle, 2).SetEase(Ease.InOutSine);
                });
                DOVirtual.DelayedCall(t * appearDuration + delay + 2f, () =>
                {
                    NpcFx.Greet(tiny.Tweenable, tiny.Id, 1.12f, 1);
                });
            }
        }
        DOVirtual.DelayedCall(totalDuration, Dezoom);
    }
    private void Dezoom()
    {
        float totalDuration = 13.1f;
        CameraManager.Camera.DOOrthoSize(14f, totalDuration).SetEase(FxData.Curve.TinyEase);
        for (int i = 0; i < npcs.Length; i++)
        {
            Npc npc = npcs[i].npc;
            if (npc.Freed )
            {
                // time is a fraction of the stage length: 0.5 greets at 6.55 s of the 13.1 s
                // zoom-out, and BigFinal reuses the same fraction against 15 s.
                DOVirtual.DelayedCall(npcs[i].time * totalDuration, () =>
                {
                    NpcFx.Greet(npc.transform, npc.Id, 1.12f, 1);
                });
            }
        }
        DOVirtual.DelayedCall(totalDuration, BigFinal);
    }
    private void BigFinal()
    {
        foreach (var item in spirits)
            item.FireflyMove.enabled = true;

        //Dezoom again
        float totalDuration = 18;
        float appearDuration = 15;
        CameraManager.Camera.DOOrthoSize(19f, totalDuration).SetEase(FxData.Curve.TinyEase);
        for (int i = 0; i < npcs.Length; i++)
        {
            Npc npc = npcs[i].npc;
            if (npc.Freed )
            {
                DOVirtual.DelayedCall(npcs[i].time * appearDuration, () =>
                {
                    NpcFx.Happy(npc.transform, npc.Id, 0.5f);
                });
            }
        }

        //Fireworks
        float d = 15;
        float dMult = 0.02f;
        // Delays are scheduled backwards from 15 s. Each step is a random 0.02 to 0.15 multiplied
        // by a factor that grows by 0.1 per firework, so bursts crowd near the 15 s mark and thin
        // out toward the start.
        while (d > 0)
        {
            d -= Random.Range(0.02f, 0.15f) * dMult;
            dMult += 0.1f;

            DOVirtual.DelayedCall(d, Fx.Firework);
        }

        //Emote
        DOVirtual.DelayedCall(totalDuration, PlayerFinalEmote);
    }
    void PlayerFinalEmote()
    {
        float camAjustDuration = 1.2f;
        CameraManager.Camera.DOOrthoSize(4f, camAjustDuration).SetEase(FxData.Curve.CameraTraveling);
        Player.Emote.Play(Emotes.HappyPlus, camAjustDuration, false);
        DOVirtual.DelayedCall(camAjustDuration + 2, End);
    }
    private void End()
    {
        SteamIntegration.CheckGameCompleted();
        Ended?.Invoke();
    }
    public void HideAllSpiritDuringCredit()
    {
        foreach (var item in spirits)
            item.gameObject.SetActive(false);
    }
    private void OnCreditEnded()
    {
        UIManager.HUD.Activate();
        IsRunning = false;
        foreach (var item in spirits)
        {
            item.UpdateState();
            item.FireflyMove.enabled = true;
        }
        foreach (var item in npcs)
            item.npc.UpdateState();
    }

    [Serializable]
    private class NpcDezoomData
    {
        public Npc npc;
        public float time;
    }
}
