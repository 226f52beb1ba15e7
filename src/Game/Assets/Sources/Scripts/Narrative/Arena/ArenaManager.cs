/*
 * Tracks arena progress and plays the reveals that follow it. CompleteArenaEncounter saves the
 * result, may show a boss dialog, and runs the timed teleport that sends the player back to the
 * last door. CheckProgress resets every encounter and looks for the first arena whose completion
 * or perfect medal has not been shown yet. It then plays a camera move and the entrance
 * animations, and for a first completion it unlocks the next door. Entrances are indexed 0 to 9,
 * and transitions[i + 1] is treated as the door that arena i opens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ArenaManager : MiniBehaviour
{
    [SerializeField]
    private ArenaEntrance[] entrances;
    [SerializeField]
    private Transition[] transitions;

    [SerializeField]
    private GameObject Encounters;

    private EncounterClose[] encountersClose;

    private EncounterOpen[] encountersOpen;

    /// <summary>
    /// These are the last characters of boss encounter names, and their list position picks the
    /// dialog. For example, "5" is at index 1, which gives bossIndex 2 and the key
    /// "Dialogs/ArenaBoss2".
    /// </summary>
    private static List<string> bossIndexes = new List<string> { "2", "5", "8", "9" };

    public static ArenaManager Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        encountersClose = Encounters.GetComponentsInChildren<EncounterClose>(true);
        encountersOpen = Encounters.GetComponentsInChildren<EncounterOpen>(true);
    }

    protected override void OnGameStateLoaded()
    {
        // The loop runs 10 times, so entrances must hold at least 10 elements.
        for (int i = 0; i < 10; i++)
        {
            entrances[i].SetState(WorldState.ArenaIsDone(i), WorldState.ArenaIsDoneClean(i));
        }
    }

    public static void CompleteArenaEncounter(string encounterName, bool medal)
    {
        // The first four characters of the name are dropped, and the rest becomes the WorldState
        // key plus a "Medal" variant.
        string encounterCode = encounterName.Substring(4, encounterName.Length - 4);
        Debug.Log("COMPLETED ARENA ENCOUTER " + encounterCode + ", Medal = " + medal);

        WorldState.Set(encounterCode, true);

        if (medal)
            WorldState.Set(encounterCode + "Medal", true);

        SteamIntegration.CheckTrackedAchievements();

        var encounterIndex = encounterName.GetLastChars(1);
        // The boss dialog plays only when the name ends in a boss index and WorldState.TryFlag
        // returns true. Otherwise the teleport starts directly with a longer delay.
        if (bossIndexes.Contains(encounterIndex) && WorldState.TryFlag(encounterName + "DialogSeen"))
        {
            var bossIndex = bossIndexes.IndexOf(encounterIndex) + 1;
            Debug.Log($"{encounterName} > {encounterIndex} > {bossIndex}");
            UIManager.TextMessage.Pop(Loc.Get("Dialogs/ArenaBoss" + bossIndex), () => StartTeleportSequence(1f), true, fadeDurationCoef: 2.2f);
        }
        else
        {
            StartTeleportSequence(4.25f);
        }
    }

    private static void StartTeleportSequence(float initialDelay)
    {
        // With a 4.25 s delay the timeline is: emote, 1 s, teleport start, 1 s, player hidden, 2
        // s, back to the door at 8.25 s, then the screen black call.
        DOTween.Sequence()
            .SetId("TweenIdToKillOnLoad")
            .AppendInterval(initialDelay)
            .AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.HappyPlus, 0f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Player.View.TeleportStart(false);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Player.Instance.SetActive(false, false);
                Player.View.Teleport();
            })
            .AppendInterval(2)
            .AppendCallback(() =>
            {
                Instance.SetPlayerBackToDoor();
            })
            .Append(Fx.ScreenBlack(0f, 0.5f, Ease.Linear));
    }

    public void SetPlayerBackToDoor()
    {
        Player.Instance.Restore(true, false); // SET RESTORE BEFORE MOVING TO AVOID EXIT OF ARENA!!
        DOTween.Kill("TweenDelayPlayerActivation");
        // The player lands 4 units below the most recent transition, facing up.
        Player.Instance.SetPos(Transition.LastTransition.transform.position + Vector3.down * 4f, Vector2.up, true);
    }

    public void CheckProgress()
    {
        Debug.Log("ARENA CHECK PROGRESS");

        foreach (var encounter in encountersClose)
            encounter.Restore();

        foreach (var encounter in encountersOpen)
        {
            encounter.End();
            encounter.Restore();
        }

        for (int i = 0; i < 10; i++)
        {
            // nextDoor is null for the final transition, so that arena unlocks nothing.
            Transition nextDoor = i < transitions.Length - 1 ? transitions[i + 1] : null;

            var completed = WorldState.ArenaIsDone(i);
            var hitless = WorldState.ArenaIsDoneClean(i);
            // A completion counts as new while the next door's WorldState flag is still false, or
            // when there is no next door at all.
            var firstTimeCompletion = completed && (nextDoor == null || !WorldState.Get(nextDoor.name));
            var firstTimePerfect = completed && hitless && entrances[i].MedalCurrentlyEmpty;

            Debug.Log("Arena " + i + ": done = " + completed + ", hitless = " + hitless + ", firstTimeCompletion = " + firstTimeCompletion + ", firstTimePerfect = " + firstTimePerfect);

            Debug.Log("firstTimePerfect = " + completed + " " + hitless + " " + entrances[i].MedalCurrentlyEmpty);
            if (firstTimeCompletion || firstTimePerfect)
            {
                // Each pending reveal adds 2.5 s to the camera hold, so a first completion that is
                // also perfect holds for 5 s.
                var sharedDuration = (firstTimeCompletion ? 2.5f : 0) + (firstTimePerfect ? 2.5f : 0);
                CameraManager.Instance.Traveling(entrances[i].transform.position, FxData.Traveling.Unlock, null, sharedDuration);

                Sequence sequence = DOTween.Sequence().SetUpdate(true);
                sequence.AppendInterval(2);

                if (firstTimeCompletion)
                {
                    sequence.AppendCallback(() => entrances[i].Complete());
                    sequence.AppendInterval(1.5f);
                }

                if (firstTimePerfect)
                {
                    sequence.AppendCallback(() => entrances[i].CompletePerfect());
                    sequence.AppendInterval(3);
                }

                if (firstTimeCompletion && nextDoor != null)
                {
                    sequence.AppendCallback(() =>
                    {
                        CameraManager.Instance.Traveling(nextDoor.transform.position, FxData.Traveling.Unlock, () => nextDoor.Unlock(), -1);
                    });
                }

                // Returning straight away means only one arena is revealed per call. It also keeps
                // i fixed, so the lambdas above see the right index. The player is reactivated
                // below only when nothing was revealed.
                return;
            }
        }

        Player.Instance.SetActive(true, false);
    }
}
