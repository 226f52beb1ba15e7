/*
 * Plain serializable pair of jump duration and jump height.
 */
using System;
using UnityEngine;

[Serializable]
public class AIJumperData {

    public float JumpDuration;
    public float JumpHeight;
}
