/*
 * Serializable record: a button event, game objects, and an inverse flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetDeactivateData
{
	public ButtonEventType Event;

	public GameObject[] Targets;

	public bool Inverse;
}
