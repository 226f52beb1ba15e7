/*
 * Unlocks one or two locks when the player enters this trigger, but only if the given map
 * objective is done and the target is still locked. The collider is switched off when used, so the
 * trigger fires once, and it is switched back on after a game load or a player restore.
 */
using UnityEngine;

public class UnlockerTrigger : MiniBehaviour, IUnlocker
{
    [SerializeField]
    bool travelingToTarget = true;

    [SerializeField]
    Lock target;

    [SerializeField]
    Lock targetBis;

    [SerializeField]
    private MapObjective objectiveCleared;

    [SerializeField] float timeAtDestinationCoef = 1;

    Collider2D coll;
        
    Transform IUnlocker.transform
    {
        get
        {
            return base.transform;
        }
    }

    public Lock Target => target;
    public Lock TargetBis => targetBis;

    protected override void Awake()
    {
        base.Awake();
        this.coll = GetComponent<Collider2D>();
        if (this.target == null)
            Debug.LogWarning($"{name} doesn't have a target to unlock");
    }

    protected override void OnPlayerRestored()
    {
        coll.enabled = true;
    }

    protected override void OnGameStateLoaded()
    {
        coll.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var trackerLock = ProgressTracker.IsObjectiveDone(objectiveCleared);
        if (collision.CompareTag("Player") && this.target != null && !this.target.Unlocked && trackerLock)
        {
            // The collider is disabled before the camera travel, so re-entering the trigger while
            // it plays cannot start a second unlock.
            coll.enabled = false;

            if(travelingToTarget)
            {
                CameraManager.Instance.Traveling(target.transform.position, FxData.Traveling.Unlock, UnlockTarget, timeAtDestinationCoef);
            }
            else
            {
                UnlockTarget();
            }
        }
    }

    void UnlockTarget()
    {
        target.Unlock();
        // targetBis is optional and is opened together with the main target.
        if(targetBis)
            targetBis.Unlock();
    }

}
