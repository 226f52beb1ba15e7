/*
 * Plays the true ending, then deletes the current save file and its backup and quits. Begin
 * unlocks an achievement, freezes the player and moves its view here. Three dialog lines then
 * chain through their close callbacks into ToWhite, which starts the music, the particles and a 25
 * s zoom-out. ToBlack calls QuitAndErase when the black fade completes, and a separate 6 s delayed
 * call to it is also scheduled.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;

public class TrueEndingCutscene : MonoBehaviour
{
    //PROPERTIES

    public static TrueEndingCutscene Instance
    {
        get;
        private set;
    }
    //VARIABLES

    [SerializeField]
    private ParticleSystem particle;

    //INIT

    private void Awake()
    {
        Instance = this;
    }

    //FUNCTION

    public void Begin()
    {
        SteamIntegration.UnlockAchievement(Achievements.TheEnd);
        CameraManager.Camera.DOOrthoSize(7, 3).SetEase(Ease.InOutSine).SetUpdate(true);
        Player.Instance.SetActive(false);
        Player.View.MoveTo(transform.position, new Vector3(0, 0, 90), 3, Ease.InOutSine);
        UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.TrueEnding4, NextLine,
            false, 0.6f);
    }
    private void NextLine()
    {
        UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.TrueEnding5, FinalLine,
            false, 0.6f);
    }
    private void FinalLine()
    {
        UIManager.TextMessage.Pop(ScriptLocalization.Dialogs.TrueEnding6, ToWhite,
            false, 1);
    }
    private void ToWhite()
    {
        CameraManager.ForwardTiltToggled = false;
        particle.Play();
        Music.Play(Clips.EndingTrue, false);
        Player.Instance.SetActive(false);
        CameraManager.Camera.DOOrthoSize(12.5f, 25).SetEase(Ease.Linear).SetUpdate(true);
        // The white fade starts at 10 s and reaches full white at 27 s, two seconds after the
        // zoom-out ends.
        Fx.ScreenWhite(1, 17, Ease.Linear).SetDelay(10).OnComplete(ToBlack);
    }
    private void ToBlack()
    {
        Fx.ScreenBlack(1, 0.25f,Ease.Linear).OnComplete(QuitAndErase);
        DOVirtual.DelayedCall(6, QuitAndErase).SetUpdate(true);
    }
    private void QuitAndErase()
    {
        SaveManager.DeleteFileAndBackup(SaveManager.CurrentFile);
        Application.Quit();
    }
}
