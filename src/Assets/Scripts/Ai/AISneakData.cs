/*
 * Serializable wrapper that exposes one inspector-set SneakAction as Action.
 */
using System;
using UnityEngine;

[Serializable]
public class AISneakData {

    [SerializeField] private SneakAction sneakAction;

    public SneakAction Action { get { return sneakAction; } }

}
