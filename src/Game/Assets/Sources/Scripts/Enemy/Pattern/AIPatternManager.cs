/*
 * Runs an enemy's looping list of timed pattern steps. StartPattern fires the initial step's
 * actions, picks a starting index and schedules the first looped step after the offsets and the
 * initial step's duration. MiniUpdate then fires one step whenever the clock reaches nextStepTime
 * and wraps back to index 0 after the last step. StopPattern, PreventStart and Resume toggle
 * Running, and only StopPattern tells the IPatternable components cached in Awake to stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIPatternManager : MiniBehaviour
{
    [SerializeField]
    private List<PatternStep> pattern = new List<PatternStep>();
    [SerializeField]
    [DurationSuffix]
    private FloatGrid4 offset;
    [SerializeField]
    [DurationSuffix]
    public float offset2;
    [SerializeField]
    private bool randomize;
    [SerializeField]
    private int startDirectlyAtStep;
    [SerializeField]
    private bool statAtRandomStep;
    [SerializeField]
    private bool DontScaleSpeed;
    [SerializeField]
    private PatternStep initialStep;

    private int stepIndex;
    private float nextStepTime = -1;

    private IPatternable[] allPaternables;

    private string TitleInit => AIOdinHelper.TitleInit(initialStep.Actions, offset);
    private string TitlePattern => pattern.Count + " steps";

    public float Step1Offset => offset.value;
    public bool Running { get; private set; }

    private Enemy enemy;

    protected override void Awake()
    {
        base.Awake();

        initialStep.ForceDontScaleSpeed = DontScaleSpeed;

        foreach (var step in pattern)
            step.ForceDontScaleSpeed = DontScaleSpeed;

        // When a Boss is a parent, the IPatternable components are gathered from the whole boss
        // hierarchy, so StopPattern stops every part of that boss.
        var boss = GetComponentInParent<Boss>();
        enemy = GetComponentInParent<Enemy>();
        var caller = boss != null ? boss.gameObject : gameObject;
        allPaternables = caller.GetComponentsInChildren<IPatternable>();
    }

    public void StartPattern()
    {
        Running = true;

        foreach (var scriptable in GetComponents<IPatternable>())
            scriptable.Initialize();

        foreach (var action in initialStep.Actions)
            action.ExecuteAction(Time.time);

        // Random.Range with int bounds excludes the upper bound, so the random start lies in
        // 0..Count-1.
        stepIndex = statAtRandomStep ? UnityEngine.Random.Range(0, pattern.Count) : startDirectlyAtStep;
        if (randomize)
            offset.value = (UnityEngine.Random.Range(0f, offset.value)).Duration();

        var calc = (offset.value + offset2);
        // For example, offset 1, offset2 0.5 and a speed mod of 1.5 give 1.5 / 1.5 = 1 s, and the
        // initial step's duration is added after that.
        var duration = DontScaleSpeed ? calc : calc / GameSettings.EnemyPatternSpeedMod;
        nextStepTime = Time.time + duration + initialStep.StepDuration;
    }

    public void StopPattern()
    {
        if (Running)
        {
            foreach (var scriptable in allPaternables)
                scriptable.StopAction();

            Running = false;
        }
    }

    public event Action Stepped;

    protected override void MiniUpdate()
    {
        // While the enemy is stunned the clock keeps running but nextStepTime does not move, so
        // steps start firing again as soon as the stun ends.
        if (enemy.Status.Stunned)
            return;

        if (Running && Time.time >= nextStepTime)
        {
            Stepped?.Invoke();

            if (pattern.Count > 0)
            {
                var step = pattern[stepIndex];
                foreach (var action in step.Actions)
                    action.ExecuteAction(nextStepTime);

                // Adding to nextStepTime instead of restarting from Time.time keeps late frames
                // from drifting the schedule.
                nextStepTime += step.StepDuration + UnityEngine.Random.Range(0, step.StepDurationRand);
                stepIndex = (stepIndex + 1 < pattern.Count) ? (stepIndex + 1) : 0;
            }
            else
            {
                nextStepTime += initialStep.StepDuration;
            }
        }
    }

    public void PreventStart()
    {
        Running = false;
    }

    public void Resume()
    {
        Running = true;
        // Unlike StartPattern, this keeps stepIndex and does not rerun Initialize or the initial
        // step's actions.
        nextStepTime = Time.time + (DontScaleSpeed ? offset.value + offset2 : (offset.value + offset2) / GameSettings.EnemyPatternSpeedMod) + initialStep.StepDuration;
    }
}
