/*
 * Plays the logo audio on load: the swoosh after half a second, then every impact source together
 * at 1.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class MainLogoScript : MonoBehaviour {

	[SerializeField] AudioSource[] impacts;
	[SerializeField] AudioSource swoosh;

	void Awake() {
		DOVirtual.DelayedCall(0.5f, swoosh.Play);
		DOVirtual.DelayedCall(1.5f, () => { foreach (var impact in impacts) impact.Play(); });
	}
}
