/*
 * Shows one module slot. Set gives the slot its module id and icon, and UpdateView shows the icon
 * and enables the button only if the player owns that module.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleView : MonoBehaviour
{
    public Modules Id { get; private set; }
    public SGButton Button { get; private set; }
    private Image icon;

    private void Awake()
    {
        Button = GetComponent<SGButton>();

        icon = gameObject.GetComponentNamed<Image>("Icon", true);
    }

    public void Set(Modules id)
    {
        Id = id;

        icon.sprite = SpriteData.ModulesIcons[id];

        icon.SetNativeSize();

        // Checks ownership right away, so the slot is correct as soon as its id is set.
        UpdateView();
    }

    public void UpdateView()
    {
        bool owned = PlayerHelper.HasModule(Id);

        icon.enabled = owned;

        Button.SetInteractable(owned);
    }
}
