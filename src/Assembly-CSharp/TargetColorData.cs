/*
 * Serializable record tying a button event to graphics, two colors, duration.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TargetColorData
{
	public ButtonEventType Event;

	public Graphic[] Targets;

	public Color ColorOn;

	public Color ColorOff;

	[Range(0f, 1f)]
	public float Duration;
}
