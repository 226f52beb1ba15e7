/*
 * Opens the control-mode pop-up the first time something enters this trigger while the current
 * checkpoint is still the default one. The flag resets on every game-state load, and closing the
 * pop-up then tries to close the pause screen.
 */
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.SceneManagement;

public class TriggerPopUpControlMode : MiniBehaviour
{
    bool alreadyTriggered;

    protected override void OnGameStateLoaded()
    {
        alreadyTriggered = false;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (alreadyTriggered == false && PlayerState.CurrCheckpoint == PlayerState.CurrCheckpointDefault)
        {
            alreadyTriggered = true;
            UIManager.PopUpControlMode.SetToggleAndSelectionState(UserSettingsData.ControlMode);
            UIManager.OpenScreen(UIManager.PopUpControlMode, true);
            UIManager.PopUpControlMode.OnClosed = UIManager.Instance.TryClosingPauseScreen;
        }
    }
}
