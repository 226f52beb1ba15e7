/*
 * Holds serialized bridge tile settings, runs in edit mode as well as play mode, and exposes the
 * big and ground-link flags read-only.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BridgeTileEditor : MonoBehaviour
{
    private SpriteRenderer sprite;
    /// <summary>
    /// True when the scene holding the sprite's GameObject has a name containing "Dungeon"; sprite
    /// must be assigned before this is read.
    /// </summary>
    private bool inDungeon { get => sprite.gameObject.scene.name.Contains("Dungeon"); }
    private SpriteRenderer spriteFill;
    [SerializeField] private bool big;
    [SerializeField] private bool alternative;
    [SerializeField] private bool linkToGround;
    [SerializeField] private Vector4D direction;

    public bool LinkToGround { get => linkToGround; }
    public bool Big { get => big; }
}
