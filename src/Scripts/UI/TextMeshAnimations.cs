/*
 * Loops the font material's _LightAngle linearly to 6.28 every three seconds.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class TextMeshAnimations : MonoBehaviour
{
	void Awake()
	{
		GetComponent<TMP_Text>().fontMaterial.DOFloat(6.28f, "_LightAngle", 3).SetLoops(-1).SetEase(Ease.Linear);
	}
}
