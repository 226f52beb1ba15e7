/*
 * Race checkpoint that lights its first two torches when touched and notifies Lit subscribers,
 * telling them whether it is the start checkpoint.
 */
using UnityEngine;

public class RaceCheckpoint : MiniBehaviour
{
    public delegate void CheckpointHandler(bool isStartCheckpoint);
    [SerializeField] private bool isStartCheckpoint;

    public bool Activated { get; private set; }
    public bool IsStartCheckpoint => isStartCheckpoint;
    public CheckpointHandler Lit;
    private Torch[] torches;
    RaceManager manager;

    protected override void Awake()
    {
        base.Awake();
        manager = GetComponentInParent<RaceManager>();
        torches = GetComponentsInChildren<Torch>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (manager.Completed)
            return;

        // The start checkpoint relights on every touch until the race is completed; other
        // checkpoints light once, and only while the race is running.
        if (isStartCheckpoint || (!Activated && manager.Running))
        {
            Activated = true;
            torches[0].Activate();
            torches[1].Activate();
            Lit?.Invoke(isStartCheckpoint);
        }
    }
    public void SetState(bool activated)
    {
        Activated = activated;
        torches[0].UpdateView(activated);
        torches[1].UpdateView(activated);
    }
}
