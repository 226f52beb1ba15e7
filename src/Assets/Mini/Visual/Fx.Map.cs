/*
 * Drives interactive map objects with sounds and DOTween animations: buttons sink and rise, locked
 * doors resize their two sprites, and the boss door rumbles upward before a final camera shake.
 * Races stop their countdown sounds and play a result cue, and unlockers animate a key being given
 * or taken. Tweens use SetUpdate(true), so they run on unscaled time and keep moving while the
 * time scale is zero.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public partial class Fx
{
    public static void ButtonStepOff(SpriteRenderer sprite)
    {
        Sounds.Play3D(Sfx.ButtonStepOff, sprite.transform);
        // Killing the transform's tweens first lets a step-off interrupt a step-on mid-move, or
        // the reverse, without the two moves fighting.
        sprite.transform.DOKill();
        sprite.transform.DOLocalMoveY(0, 1).SetEase(Ease.OutBack).SetUpdate(true);
    }
    public static void ButtonStepOn(SpriteRenderer sprite)
    {
        Sounds.Play3D(Sfx.ButtonStepOn, sprite.transform);
        sprite.transform.DOKill();
        sprite.DOColor(FxData.CheckpointBlueTop, 0.5f).SetUpdate(true);
        sprite.transform.DOLocalMoveY(-0.1f, 1).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public static void DoorAnim(DoorLocked door, bool open)
    {
        Sounds.Play(open ? Sfx.DoorOpen : Sfx.DoorClose);
        DG.Tweening.DOTween.To(() => door.SpriteAbove.size, x => door.SpriteAbove.size = x, door.GetDoorPartSize(true, open), 1).SetEase(FxData.Map.DoorOpen).SetUpdate(true);
        DG.Tweening.DOTween.To(() => door.SpriteUnder.size, x => door.SpriteUnder.size = x, door.GetDoorPartSize(false, open), 1).SetEase(FxData.Map.DoorOpen).SetUpdate(true);
    }
    public static Sequence DoorBossOpen(Transform door)
    {
        // Waits 0.52 s, then plays the sound and rumble while the door rises over 2.3 s. The
        // joined X shake runs 50 yoyo legs of 0.046 s, also 2.3 s, so shaking and rising end
        // together.
        return DOTween.Sequence().SetUpdate(true).AppendInterval(0.52f).AppendCallback(delegate
        {
            Sounds.Play(Sfx.BossDoorOpen);
            InputRumble.Instance.Rumble(FxData.RumbleBossDoor);
        })
        .Append(door.DOLocalMoveY(0.1f, 2.3f).SetEase(Ease.InSine))
        .Join(door.DOLocalMoveX(0.03f, 0.046f).SetLoops(50, LoopType.Yoyo).SetEase(Ease.Linear));
    }

    public static void DoorBossOpenEnd(float doorSizeCoef = 1)
    {
        Music.Fade(0, 0.5f);
        CameraFx.ShakePos(1 * doorSizeCoef, 0.1f * doorSizeCoef, 10, true);
        InputRumble.Instance.Rumble(FxData.RumbleBossDoorEnd);
    }

    public static void RaceEnd(bool success)
    {
        // Stops the five numbered countdown sounds, named from the RaceTime entry followed by 1 to
        // 5.
        for (int i = 1; i <= 5; i++)
        {
            Sounds.Stop(Sfx.RaceTime.Str() + i);
        }

        if (success)
        {
            Sounds.Play(Sfx.RaceTimeVictory);
        }
        else
        {
            Sounds.Play(Sfx.TorchExtinguish);
            Sounds.Play(Sfx.RaceTimeDefeat);
        }
    }

    public static void UnlockerActivated(Unlocker unlocker, KeyUse keyUse)
    {
        Sounds.Play3D(Sfx.UnlockerActivated, unlocker.transform);
        Sounds.Play3D(Sfx.Activation, unlocker.transform, 1, null, 0.15f);
        ParticleMaster.Play(Particles.Activation, unlocker.transform.position, 0.15f);

        if (keyUse == KeyUse.Give)
        {
            unlocker.SpriteTop.SetAlpha(1);
            // From() makes the top sprite grow from 0.01 up to its current scale.
            unlocker.SpriteTop.transform.DOScale(0.01f, 0.4f).From().SetEase(FxData.UI.SlideOutBack).SetUpdate(true);
        }
        else
        {
            unlocker.SpriteBot.enabled = false;
            unlocker.SpriteTop.transform.DOLocalMoveY(0, 0.25f).SetEase(FxData.UI.SlideOutBack).SetUpdate(true);
            // The grey tint runs first, and its completion callback starts the fade-out, so the
            // sprite greys then vanishes.
            unlocker.SpriteTop.DOColor(Color.gray, 0.25f).OnComplete(delegate
            {
                unlocker.SpriteTop.DOFade(0, 0.2f).SetUpdate(true);
            }).SetUpdate(true);
            Sounds.Play3D(Sfx.ButtonStepOn, unlocker.transform);
        };
    }
}
