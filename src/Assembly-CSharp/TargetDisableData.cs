/*
 * Serializable record: a button event, behaviour components, and an inverse flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TargetDisableData
{
	public ButtonEventType Event;

	public MonoBehaviour[] Targets;

	public bool Inverse;
}
