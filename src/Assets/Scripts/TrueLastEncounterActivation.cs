/*
 * Every frame, shifts the encounter's collider offset 80 units up while UnchosenPurpleSnow is set,
 * and back to zero otherwise.
 */
using TypeSafe;
using UnityEngine;

public class TrueLastEncounterActivation : MonoBehaviour
{
    EncounterClose encounter;

    private void Awake()
    {
        encounter = GetComponent<EncounterClose>();
    }
    private void Update()
    {
        bool trueEncounter = WorldState.Get(NpcIds.UnchosenPurpleSnow.Str());
        encounter.Collider.offset = trueEncounter ? new Vector2(0, 80) : Vector2.zero;
    }
}
