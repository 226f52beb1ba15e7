/*
 * One step of an AI pattern: a base duration, a random extra duration and a list of actions. The
 * base duration is divided by the global enemy pattern speed modifier unless dontScaleSpeed or the
 * runtime ForceDontScaleSpeed flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PatternStep {
    [SerializeField]
    [DurationSuffix]
    private FloatGrid4 stepDuration;

    [SerializeField]
    [DurationSuffix]
    private FloatGrid4 stepDurationRand;

    [SerializeField]
    private bool dontScaleSpeed;
    [SerializeField]
    [Space(8)]
    private List<AIPatternAction> actions;

    public bool ForceDontScaleSpeed { get; set; }
    public bool IsInitialStep { get; set; }
    private string TitleAction { get { return AIOdinHelper.TitleAction(actions); } }
    /// <summary>
    /// Either flag is enough to skip scaling. For example, a step of 1 with modifier 2 lasts 0.5
    /// unless either flag is set.
    /// </summary>
    public float StepDuration {
        get {
            if(!ForceDontScaleSpeed && !dontScaleSpeed) {
                return stepDuration.value / GameSettings.EnemyPatternSpeedMod;
            }
            return stepDuration.value;
        }
    }
    /// <summary>
    /// The random part is always returned raw and never scaled.
    /// </summary>
    public float StepDurationRand { get { return stepDurationRand.value; } }
    public List<AIPatternAction> Actions { get { return actions; } }

}
