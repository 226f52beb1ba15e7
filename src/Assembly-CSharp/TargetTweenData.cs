/*
 * Serializable record: a button event, transforms, two vectors, duration, and DOTween easing.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class TargetTweenData
{
	public ButtonEventType Event;

	public Transform[] Targets;

	public Vector3 ValueOn;

	public Vector3 ValueOff;

	public float Duration;

	public Ease Ease;
}
