/*
 * Serializable description of one boss phase: the parts reduced when it ends and the pattern it
 * runs.
 */
using UnityEngine;

[System.Serializable]
public class BossPhaseData {

    [SerializeField] public BossPart[] PartToDestroy;
    [SerializeField] public AIPatternManager Pattern;

}
