/*
 * Declares an edit-mode component that has no members or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnemyIndexer : MonoBehaviour
{
}
