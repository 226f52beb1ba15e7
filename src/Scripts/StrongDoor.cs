/*
 * Moves a multi-part door between a locked and an unlocked pose that each part saves from its own
 * transform. UpdateState snaps every part to the pose matching Unlocked. Unlock stores the flag
 * under this object's name, shakes the camera, and plays particles and sounds. It then tweens the
 * parts to their unlocked pose with staggered starts and schedules UnlockEnded, which plays an
 * emote and unlocks a chained lock.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class StrongDoor : Lock
{
    [SerializeField]
    LockPart[] parts;
    [SerializeField]
    ParticleSystem[] particles;
    [SerializeField]
    private string[] sfxUnlocked;
    [SerializeField]
    private float interval;
    [SerializeField]
    private float duration = 4f;

    [SerializeField]
    private Lock toUnlockOnUnlock;

    [SerializeField]
    private BaseDestroyable toDestroyOnUnlock;

    [SerializeField]
    private Emotes emoteOnUnlock;

    [SerializeField]
    private Emotes emoteOnUnlocked;


    void SetToLock()
    {
        foreach(var part in parts) part.SetToLocked();
    }

    void SetToUnlock()
    {
        foreach(var part in parts) part.SetToUnlocked();
    }

    void SaveStateLocked()
    {
        foreach(var part in parts) part.SaveStateLocked();
    }

    void SaveStateUnlocked()
    {
        foreach(var part in parts) part.SaveStateUnlocked();
    }

    protected override void UpdateState()
    {
        foreach(var part in parts)
        {
            // Sets the pose instantly with no tween, so it suits loading a saved state.
            part.go.transform.localPosition = this.Unlocked ? part.positionUnlocked : part.positionLocked;
            part.go.transform.SetEulerZ(this.Unlocked ? part.angleUnlocked : part.angleLocked);
        }
    }

    public void ForceUpdateState()
    {
        UpdateState();
    }

    public override void Unlock()
    {
        WorldState.Set(this.name, true);

        CameraFx.ShakePos(4.5f, 0.08f);
        foreach(var particle in particles)
            particle.Play();

        foreach(var sfx in sfxUnlocked)
            Sounds.Play(sfx);

        for(int i = 0; i < parts.Length; i++)
        {
            // A part whose angle is the same in both poses gets a small shake instead, so it still
            // visibly moves.
            if(parts[i].angleLocked != parts[i].angleUnlocked)
            {
                // SetUpdate(true) runs the tween on unscaled time, so it still plays while the
                // time scale is zero.
                parts[i].go.transform.DOLocalRotate(new Vector3(0f, 0f, parts[i].angleUnlocked), duration).SetDelay(i * interval).SetUpdate(true);
            }
            else
            {
                parts[i].go.transform.DOShakeRotation(duration, new Vector3(0f, 0f, 0.4f), 30).SetDelay(i * interval).SetUpdate(true);
            }

            parts[i].go.transform.DOLocalMove(parts[i].positionUnlocked, duration).SetDelay(i * interval).SetUpdate(true);
        }

        // Counts from this call and does not add the per-part delays, so parts with a delay can
        // still be moving when UnlockEnded runs.
        DOVirtual.DelayedCall(duration, UnlockEnded, true);

        if(emoteOnUnlock != Emotes.None)
        {
            Player.Emote.Play(emoteOnUnlock);
        }

        if (toDestroyOnUnlock != null)
        {
            // If the target is an enemy, its pattern stops and it tips over while it shakes.
            var enemy = toDestroyOnUnlock.GetComponent<Enemy>();
            if (enemy)
            {
                enemy.PatternManager.StopPattern();
                enemy.transform.DORotate(new Vector3(0, 0, -90), 3).SetUpdate(true).SetEase(Ease.InOutSine);
            }

            // After shaking for three quarters of the unlock duration, the target takes 999999
            // damage.
            toDestroyOnUnlock.transform.DOShakePositionIn(duration * 0.75f, 0.15f, 50).OnComplete(() => toDestroyOnUnlock.GetDamaged(999999f, "", new Vector2(), true, false));
        }
    }

    void UnlockEnded()
    {
        if(emoteOnUnlocked != Emotes.None)
        {
            Player.Emote.Play(emoteOnUnlocked);
        }

        if (toUnlockOnUnlock != null)
        {
            toUnlockOnUnlock.Unlock();
        }
    }
}

[System.Serializable]
public class LockPart
{
    public GameObject go;
    
    [HideInInspector]
    public Vector2 positionLocked;

    [HideInInspector]
    public Vector2 positionUnlocked;

    [HideInInspector]
    public float angleLocked;

    [HideInInspector]
    public float angleUnlocked;

    public void SetToLocked()
    {
        go.transform.SetEulerZ(angleLocked);
        go.transform.localPosition = positionLocked;
    }

    public void SetToUnlocked()
    {
        go.transform.SetEulerZ(angleUnlocked);
        go.transform.localPosition = positionUnlocked;
    }
    
    public void SaveStateLocked()
    {
        // Records the current rotation and local position as the locked pose, which SetToLocked
        // and UpdateState later restore.
        angleLocked = go.transform.eulerAngles.z;
        positionLocked = go.transform.localPosition;
    }

    public void SaveStateUnlocked()
    {
        angleUnlocked = go.transform.eulerAngles.z;
        positionUnlocked = go.transform.localPosition;
    }

}
