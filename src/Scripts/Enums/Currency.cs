/*
 * Declares the serializable Currency enum, with None first, and the button event types.
 */
using System;
using UnityEngine;

[Serializable]
public enum Currency
{
    None,
    SuperCrystal,
    Scarab,
    Lore
}

public enum ButtonEventType
{
    OnEnableDisable = 0,
    OnSelectDeselect = 1,
    OnSelectDeselectTab = 2,
    OnSetInteractable = 3,
}
