/*
 * Lists the player's modules and shows the title and description of the selected one. Awake finds
 * the two text fields and every module view, including inactive ones. Start makes each view's
 * button selection refresh the info, then assigns module ids in PlayerHelper.ModuleUIOrder order.
 * UpdateView refreshes the info and each module view.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class ModulesUI : MonoBehaviour
{
    public ModuleView[] ModuleViews { get; private set; }
    /// <summary>
    /// Read afresh from UISelection on every access.
    /// </summary>
    private ModuleView currModule => UISelection.Get<ModuleView>();
    private TMP_Text moduleTitle;
    private TMP_Text moduleDesc;

    private void Awake()
    {
        moduleDesc  = gameObject.GetComponentNamed<TMP_Text>("ModuleDesc", true);
        moduleTitle = gameObject.GetComponentNamed<TMP_Text>("ModuleTitle", true);
        
        ModuleViews = GetComponentsInChildren<ModuleView>(true);
    }

    private void Start()
    {
        foreach (var module in ModuleViews)
        {
            module.Button.Selected += ShowInfo;
        }

        // ModuleUIOrder must have at least as many entries as there are module views, since entry
        // i sets view i.
        for (int i = 0; i < ModuleViews.Length; i++)
        {
            Modules id = PlayerHelper.ModuleUIOrder[i];

            ModuleViews[i].Set(id);
        }
    }

    private void ShowInfo(SGButton b)
    {
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        ModuleView moduleView = currModule != null ? currModule.Button.GetComponent<ModuleView>() : null;

        // Both localization keys are built from the module id, with "Inventory/ModuleDescription/"
        // for the text and "Inventory/Module/" for the title. With no selection both texts are
        // blanked.
        moduleDesc.text = currModule == null ? "" : Loc.Get("Inventory/ModuleDescription/" + moduleView.Id);
        moduleTitle.text = currModule == null ? "" : Loc.Get("Inventory/Module/" + moduleView.Id);
    }

    public void UpdateView()
    {
        UpdateInfo();

        foreach (var module in ModuleViews)
        {
            module.UpdateView();
        }
    }
}
