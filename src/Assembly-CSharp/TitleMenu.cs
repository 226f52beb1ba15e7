/*
 * Title screen controller that switches between the main buttons and the save slot list. Awake
 * hooks the delete, escape and cancel inputs. ShowSaveButtons brings in the slots, and
 * ShowMainButton returns to the main buttons. ShowMainButton is guarded by the alreadyOnMainMenu
 * flag and by SaveSlot's static dialog flags. Open and Close toggle the screen and IsOpen, which
 * the input handlers check.
 */
using UnityEngine;

public class TitleMenu : MonoBehaviour, IScreen
{
    [SerializeField] private TMPro.TMP_Text buildInfo = null;
    [SerializeField] private CanvasGroup infoSave = null;

    public bool IsOpen { get; private set; }
    public SaveSlot[] ButtonSaveSlots { get; private set; }
    private SGButton[] mainButtons;
    private bool alreadyOnMainMenu;

    private void Awake()
    {
        IsOpen = true;

        mainButtons = gameObject.GetComponentNamed<Transform>("Main", true).GetComponentsInChildren<SGButton>();

        ButtonSaveSlots = GetComponentsInChildren<SaveSlot>(true);

        // Escape and Cancel both lead back to the main buttons; the guard in ShowMainButton makes
        // repeated presses harmless.
        PlayerInputs.DeleteSave += DeleteSlot;
        PlayerInputs.Escape += ShowMainButton;
        PlayerInputs.Cancel += ShowMainButton;
    }

    private void Start()
    {
        Debug.Log("START TITLE MENU");
        buildInfo.text = $"v{GameManager.BuildSettings.Version}\n";
        if (GameManager.BuildSettings.IsDemoVersion)
            buildInfo.text += "Demo version\n";
        if (GameManager.BuildSettings.DebugMode)
            buildInfo.text += "Debug ON\n" + $"Platform {GameManager.BuildSettings.GameStore}";

        // Outside debug mode, Steam-store builds delete steam_appid.txt from the working directory
        // if it is present.
        if (!GameManager.BuildSettings.DebugMode) {
            if (GameManager.BuildSettings.GameStore == GameStore.Steam && System.IO.File.Exists("steam_appid.txt")) System.IO.File.Delete("steam_appid.txt");
        }
    }

    public void Open()
    {
        Debug.Log("OpenTitle");
        IsOpen = true;
        // Slots are deactivated so the screen opens on the main buttons rather than the slot list.
        foreach (var c in ButtonSaveSlots)
            c.gameObject.SetActive(false);
        gameObject.SetActive(true);
        infoSave.gameObject.SetActive(false);
        GameManager.State = GameState.Title;
        GameManager.Instance.BackToMainMenu();
        Music.Play(Clips.TitleScreen);
        ShowMainButton();
    }

    public void OpenNewsletter() => Application.OpenURL("https://newsletter.example/subscribe");

    public void OpenSteamForum() => Application.OpenURL("https://steamcommunity.com/app/YOUR_STEAM_APP_ID/discussions/1/");

    public void Close()
    {
        if (!IsOpen) return;
        Debug.Log("[Freeze] - Close TitleMenu");
        IsOpen = false;
        gameObject.SetActive(false);
    }

    public void ShowMainButton()
    {
        // Does nothing while the screen is closed, when the game is not in the title state, when
        // the main buttons are already shown, or when a slot dialog is open.
        if (!IsOpen || GameManager.State != GameState.Title || alreadyOnMainMenu || SaveSlot.SlotDeletionOpen || SaveSlot.SlotCreationOpen) return;
        alreadyOnMainMenu = true;
        infoSave.gameObject.SetActive(false);
        UIAnimation.SmoothInMany(mainButtons);
        UISelection.Set(mainButtons[0]);
        foreach (var c in ButtonSaveSlots)
            c.Hide();
    }

    public void ShowSaveButtons()
    {
        // Passes the slots to SaveManager.CheckSaveState before they animate in; clearing the flag
        // lets the next Escape or Cancel go back.
        SaveManager.CheckSaveState(ButtonSaveSlots);
        alreadyOnMainMenu = false;
        infoSave.gameObject.SetActive(true);
        UIAnimation.SmoothOutMany(mainButtons);
        UIAnimation.SmoothInMany(ButtonSaveSlots);
        foreach (var c in ButtonSaveSlots)
            c.Show();
        UISelection.Set(ButtonSaveSlots[0]);
    }

    private void DeleteSlot()
    {
        if (!IsOpen)
            return;
        Debug.Log("[Freeze] - OpenSlotDeletion");
        // Deletion targets whichever save slot holds UI selection; when the selection is not a
        // SaveSlot, the input is ignored.
        var select = UISelection.Get<SaveSlot>();
        if (select)
            select.OpenSlotDeletion();
    }

    /// <summary>
    /// Explicit IScreen member returning this component's own GameObject.
    /// </summary>
    GameObject IScreen.gameObject => gameObject;
}
