using System;
using UnityEngine;

/// <summary> Counts loops of a given duration (added at run time), telling when each loop starts and when all are done. </summary>
public class Timer : MonoBehaviour
{
    private float loopDuration;
    private bool timeIndependent;
    private float count;

    public event Action LoopStarted;
    public event Action Completed;

    public bool Running { get; private set; }
    public int LoopCurrent { get; private set; }
    public int LoopTotal { get; private set; }

    /// <summary> Sets the timer up, without starting it. </summary>
    ///
    /// <param name="loopDuration">	  	Duration of a loop in seconds. </param>
    /// <param name="loopTotal">	  	How many loops until completion. </param>
    /// <param name="timeIndependent">	Count in real time rather than game time. </param>
    public void Set(float loopDuration, int loopTotal, bool timeIndependent)
    {
        this.loopDuration = loopDuration;
        this.timeIndependent = timeIndependent;
        LoopTotal = Mathf.Max(1, loopTotal);
    }

    /// <summary> (Re)starts the count from the given loop. </summary>
    public void StartCount(int fromLoop)
    {
        LoopCurrent = fromLoop;
        count = 0;
        Running = true;
        LoopStarted?.Invoke();
    }

    public void Stop()
    {
        Running = false;
    }

    private void Update()
    {
        if (!Running) return;

        count += timeIndependent ? SGTime.UnscaledDeltaTime : SGTime.DeltaTime;
        while (Running && count >= loopDuration)
        {
            count -= loopDuration;
            LoopCurrent++;
            if (LoopCurrent >= LoopTotal)
            {
                Running = false;
                Completed?.Invoke();
            }
            else LoopStarted?.Invoke();
        }
    }
}
