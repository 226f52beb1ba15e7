/*
 * Torches whose lit state is stored in WorldState under the GameObject's name. Lighting a torch
 * either hands off to a linked torch, through a one-second pause and a camera travel that lights
 * that torch in turn, or, once every torch in the group is lit, unlocks one or two locks,
 * optionally after a camera travel. On game load, RestoreWorldStateIfTargetLocked unlights torches
 * whose target never opened, so the player has to light them again.
 */
using DG.Tweening;
using UnityEngine;

public class UnlockerTorch : MiniBehaviour, IUnlocker
{
    [SerializeField] float timeAtDestinationCoef = 1;
    [SerializeField] bool playSecretSfx = true;
    [SerializeField] bool travelingToTarget = true;
    [SerializeField] bool travelFreezeGame = true;
    [SerializeField] UnlockerTorch[] torchGroup;
    [SerializeField] Lock target;
    [SerializeField] Lock targetBis;
    [SerializeField] UnlockerTorch linkedTorch;

    Transform IUnlocker.transform
    {
        get
        {
            return base.transform;
        }
    }

    public Lock Target => target;
    public Lock TargetBis => targetBis;

    /// <summary>
    /// The state is keyed by GameObject name, so two torches with the same name share one lit
    /// state.
    /// </summary>
    public bool Activated => WorldState.Get(name);
    bool hasALinkedTorche => linkedTorch != null;
    /// <summary>
    /// An empty torchGroup counts as all lit.
    /// </summary>
    bool AllTorchesLit
    {
        get
        {
            var all = true;
            foreach(var torch in torchGroup)
            {
                if (!torch.Activated)
                    all = false;
            }
            return all;
        }
    }

    Torch torch;

    protected override void Awake()
    {
        base.Awake();
        torch = GetComponentInChildren<Torch>();
    }

    protected override void OnGameStateLoaded()
    {
        RestoreWorldStateIfTargetLocked();
        torch.UpdateView(Activated);
    }

    public void RestoreWorldStateIfTargetLocked()
    {
        if(! this.Activated)
            return;
        
        if(this.target != null && !this.target.Unlocked)
        {
            // A torch with no group is simply unlit, so lighting it again can trigger the unlock
            // once more.
            if(this.torchGroup is null || this.torchGroup.Length == 0)
            {
                Debug.Log("RestoreWorldStateIfTargetLocked: Deactivate torch " + this.name + " because " + this.target.name + " was not unlocked");
                WorldState.Set(this.name, false); // If we don't have a group, we force a torch to be re-lit
            }
            else if(this.AllTorchesLit) // If all torches are Lit, we need to relight them all
            {
                // The whole group is unlit only when every member reads lit; a partly lit group is
                // left as saved.
                foreach(var torch in this.torchGroup)
                {
                    Debug.Log("RestoreWorldStateIfTargetLocked: Deactivate all torches from torch group (" + torch.name + ") because " + this.target.name + " was not unlocked");
                    WorldState.Set(torch.name, false); // We know relight all the torches again
                }
            }
        }

        // A lit torch whose linked torch is unlit is unlit too, whether or not its target opened.
        if(linkedTorch != null && !linkedTorch.Activated) // If I am supposed to be relit but my friend is not, we deactivate myself
        {
            Debug.Log("RestoreWorldStateIfTargetLocked: Deactivate torch " + this.name + " because linked torch was not activated " + linkedTorch.name);
            WorldState.Set(this.name, false);
        }
    }

    public void Lite()
    {
        if(this.Activated)
            return;
        // The state is saved before the chain continues, so the linked torch's Lite call and
        // AllTorchesLit both see this torch as lit.
        WorldState.Set(base.name, true);
        this.torch.Activate();
        this.torch.UpdateView(this.Activated);
        if(hasALinkedTorche)
        {
            // The player is disabled before the one-second pause and the camera travel; when the
            // camera arrives, the linked torch's Lite runs this method again for that torch.
            Player.Instance.SetActive(false);
            DOVirtual.DelayedCall(1f, TravelToLinkedTorch);
        }
        else if(AllTorchesLit && this.target != null)
        {
            // Without a camera travel the player stays active, and the unlock simply runs 0.75
            // seconds later.
            if(travelingToTarget)
                Player.Instance.SetActive(false);
            DOVirtual.DelayedCall(0.75f, CheckUnlock);
        }
    }

    void CheckUnlock()
    {
        if (travelingToTarget)
            TravelToTarget();
        else
            Unlock();
    }

    void TravelToLinkedTorch()
    {
        CameraManager.Instance.Traveling(linkedTorch.transform.position, FxData.Traveling.LiteLinkedTorch, linkedTorch.Lite, timeAtDestinationCoef, travelFreezeGame);
    }

    void TravelToTarget()
    {
        if (playSecretSfx) Sounds.Play(Sfx.Secret, volumePercent: 0.5f);
        CameraManager.Instance.Traveling(target.transform.position, FxData.Traveling.Unlock, Unlock, timeAtDestinationCoef, travelFreezeGame);

    }

    void Unlock()
    { 
        // Each unlock restores 0.2 energy before opening the locks.
        Player.Energy.Restore(0.2f);
        target.Unlock();
        if(targetBis != null)
        {
            targetBis.Unlock();
        }
    }
}
