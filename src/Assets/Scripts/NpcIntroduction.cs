/*
 * Introduces freed NPCs the first time the active, non-restoring player comes within radius: the
 * camera travels to the NPC and ends on a happy effect. Each introduction is saved as a world flag
 * named from the NPC's Id followed by Introduced.
 */
using DG.Tweening;
using TypeSafe;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NpcIntroduction : MonoBehaviour
{
    [SerializeField]
    Npc[] toIntroduce;
    [SerializeField]
    private float radius;
    float radiusSquared;

    private void Awake()
    {
        radiusSquared = radius * radius;
    }

    private void Update()
    {
        bool isInArea = Player.Instance.Active && !Player.Restoring && (Player.Position - transform.position).sqrMagnitude < radiusSquared;
        if (isInArea == false) return;

        foreach (var npc in toIntroduce)
        {
            if (npc.Freed == false) continue;

            bool hasIntroduced = WorldState.Get(npc.Id.ToString() + "Introduced");
            if (hasIntroduced == false)
            {
                npc.DistanceLook = 99;
                WorldState.Set(npc.Id.ToString() + "Introduced", true);
                CameraManager.Instance.Traveling(npc.transform.position, FxData.Traveling.IntroduceAlly, () =>
                {
                    NpcFx.Happy(npc.Tweenable, npc.Id);
                }, -1, false, npc.SetDistance, true);
                // Each tick handles at most one introduction; the next freed NPC that has not been
                // introduced is handled on a later tick.
                break;
            }
        }
    }
}
