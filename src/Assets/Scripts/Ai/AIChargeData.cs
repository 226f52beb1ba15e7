/*
 * Inspector-set settings for a charge action, exposed through read-only getters. The pause
 * duration is available both raw and divided by the global enemy pattern speed modifier.
 */
using System;
using UnityEngine;

[Serializable]
public class AIChargeData {

    [SerializeField] private float offsetInit;
    [SerializeField] [Range(0f, 1f)] private float anticipation;
    [SerializeField] private bool handleOutOfSight = true;
    [SerializeField] private FloatGrid4 pauseDuration;
    [SerializeField] private bool dontScaleSpeed;

    public float OffsetInit { get { return offsetInit; } }
    public float Anticipation { get { return anticipation; } }
    public bool HandleOutOfSight { get { return handleOutOfSight; } }
    public float PauseDuration { get { return pauseDuration.value; } }

    /// <summary>
    /// Divides by GameSettings.EnemyPatternSpeedMod unless dontScaleSpeed is set. For example, a
    /// pause of 2 with a modifier of 2 gives 1, while with dontScaleSpeed it stays 2.
    /// </summary>
    public float PauseDurationScaled {
        get {
            if(dontScaleSpeed) {
                return pauseDuration.value;
            }
            return pauseDuration.value / GameSettings.EnemyPatternSpeedMod;
        }
    }
}
