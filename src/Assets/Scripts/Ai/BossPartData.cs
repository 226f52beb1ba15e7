/*
 * Serializable wrapper holding one sprite for one BossPart damage state.
 */
using UnityEngine;

[System.Serializable]
public class BossPartData {

    [SerializeField] private Sprite sprite;

    public Sprite Sprite { get { return sprite; } }
}
