/*
 * Drives one title-screen save slot. It reads the slot's save file through ES3 to show playtime,
 * boss crystals and HP crystals. A press either enters the game or opens a creation dialog. The
 * slot number comes from the GameObject name, and SaveManager turns that number into the file
 * name. The creation and deletion dialogs each close the other when they open. Their open state
 * lives in static flags shared by all slots, and closing either dialog hands UI selection back to
 * the slot button.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class SaveSlot : MonoBehaviour
{
    [SerializeField] private TMP_Text timePlayed = null;
    [SerializeField] private TMP_Text restored = null;
    [SerializeField] private SGButton confirmDeletion = null;
    [SerializeField] private SGButton cancelDeletion = null;
    [SerializeField] private SGButton confirmCreation = null;
    [SerializeField] private SGButton cancelCreation = null;
    [SerializeField] private UIElement slotDeletion = null;
    [SerializeField] private UIElement slotCreation = null;
    [SerializeField] private Transform[] crystalsBoss = null;
    [SerializeField] private Transform[] crystalsHpLine1 = null;
    [SerializeField] private Transform[] crystalsHpLine2 = null;

    private SGButton button;
    private TMP_Text emptySlot;
    private int index;

    /// <summary>
    /// Static, so one flag covers every slot; TitleMenu.ShowMainButton refuses to leave the slot
    /// list while either of these is true.
    /// </summary>
    public static bool SlotDeletionOpen { get; private set; }
    public static bool SlotCreationOpen { get; private set; }

    private string fileName => SaveManager.GetFileName(index);

    private void Awake()
    {
        // Parses the last character of the object name, so a slot named Slot2 gets index 2; only
        // single-digit indices fit, and a non-digit ending makes int.Parse throw.
        index = int.Parse(name.GetLastChars(1));
        restored.alpha = 0;
        button = GetComponent<SGButton>();
        emptySlot = gameObject.GetComponentNamed<TMP_Text>("EmptySlot", true);
        cancelDeletion.Used += CloseSlotDeletion;
        confirmDeletion.Used += DeleteSlot;
        cancelCreation.Used += CloseSlotCreation;
        confirmCreation.Used += StartGame;
        // A press on the slot loads an existing save directly and only asks for confirmation when
        // the file is missing.
        button.Used += CheckSlot;
    }

    public void Show()
    {
        slotCreation.gameObject.SetActive(false);
        slotDeletion.gameObject.SetActive(false);
        UpdateView();
    }

    public void Hide() => UIAnimation.SmoothOut(button.Element);

    private void CheckSlot(SGButton b)
    {
        if (ES3.FileExists(fileName))
            StartGame();
        else
            OpenSlotCreation();
    }

    /// <summary>
    /// Shared by the existing-save path and the creation confirm button; CurrentSlot is set before
    /// CheckSaveFile so the game manager works on this slot.
    /// </summary>
    private void StartGame(SGButton b = null)
    {
        CloseSlotDeletion();
        CloseSlotCreation();
        SaveManager.CurrentSlot = index;
        GameManager.Instance.CheckSaveFile(index);
    }

    private void DeleteSlot(SGButton b)
    {
        CloseSlotDeletion();
        // Redraws afterwards so the slot immediately shows as empty.
        SaveManager.DeleteFileAndBackup(fileName);
        UpdateView();
    }

    public void OpenSlotCreation()
    {
        // Closing deletion moves selection to the slot button, which the last line then overrides
        // with the cancel button.
        CloseSlotDeletion();
        SlotCreationOpen = true;
        UIAnimation.SmoothIn(slotCreation);
        UIAnimation.SmoothInMany(slotCreation.Children);
        UISelection.Set(cancelCreation);
    }

    public void OpenSlotDeletion()
    {
        // An empty slot has nothing to delete, so no dialog opens.
        if (!ES3.FileExists(fileName))
            return;
        CloseSlotCreation();
        SlotDeletionOpen = true;
        UIAnimation.SmoothIn(slotDeletion);
        UIAnimation.SmoothInMany(slotDeletion.Children);
        UISelection.Set(cancelDeletion);
    }

    public void CloseSlotCreation(SGButton b = null)
    {
        SlotCreationOpen = false;
        UIAnimation.SmoothOut(slotCreation);
        UIAnimation.SmoothOutMany(slotCreation.Children);
        UISelection.Set(button);
    }

    public void CloseSlotDeletion(SGButton b = null)
    {
        SlotDeletionOpen = false;
        UIAnimation.SmoothOut(slotDeletion);
        UIAnimation.SmoothOutMany(slotDeletion.Children);
        UISelection.Set(button);
    }

    public void SetRestoredView(bool show) => restored.alpha = show ? 1 : 0;

    public void UpdateView()
    {
        float second = 0;
        if (ES3.FileExists(fileName))
        {
            emptySlot.enabled = false;

            // Each ES3.Load returns the supplied default when the key is absent from the file.
            second = ES3.Load("GameStats", fileName, PlayerState.GameStatsDefault)[GameStatsId.Playtime];
            timePlayed.text = TimeHelper.HMFromSec(second);

            var worldState = ES3.Load("WorldState", fileName, WorldState.Default);

            // Boss crystal i is shown when the world state has the key Dungeon{i+1}CrystalBoss, so
            // index 0 checks Dungeon1CrystalBoss.
            for (int i = 0; i < crystalsBoss.Length; i++)
                crystalsBoss[i].gameObject.SetActive(worldState.ContainsKey($"Dungeon{i + 1}CrystalBoss"));

            var level = ES3.Load("StatsLevel", fileName, PlayerState.StatsLevelDefault)[Stats.Hp];
            // Integer division by 4: a computed HP of 22 gives 5 crystals.
            var maxHp = PlayerStats.ComputeInt(Stats.Hp, level) / 4;

            for (int i = 0; i < crystalsHpLine1.Length; i++)
                crystalsHpLine1[i].gameObject.SetActive(i < maxHp);
            // The second row counts from 5: with maxHp 7, the first row shows its crystals at
            // indices 0 to 6 that exist, and the second row shows indices 0 and 1.
            for (int i = 0; i < crystalsHpLine2.Length; i++)
                crystalsHpLine2[i].gameObject.SetActive((i + 5) < maxHp);

            UIHelper.DistributeX(crystalsHpLine1.ToList(), 35);
            UIHelper.DistributeX(crystalsHpLine2.ToList(), 35);
        }
        else
        {
            // With no file, the placeholder label is shown and every crystal is hidden, so nothing
            // from a previously drawn save remains.
            emptySlot.enabled = true;
            timePlayed.text = "";
            foreach (var c in crystalsHpLine1)
                c.gameObject.SetActive(false);
            foreach (var c in crystalsHpLine2)
                c.gameObject.SetActive(false);
            foreach (var c in crystalsBoss)
                c.gameObject.SetActive(false);
        }
    }
}
