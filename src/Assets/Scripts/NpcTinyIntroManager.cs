/*
 * An empty MonoBehaviour with no fields or methods.
 */
using DG.Tweening;
using UnityEngine;

public class NpcTinyIntroManager : MonoBehaviour
{
}
