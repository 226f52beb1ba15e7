/*
 * Serializable record: a button event, images, and two sprites to swap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TargetSpriteSwapData
{
	public ButtonEventType Event;

	public Image[] Targets;

	public Sprite SpriteOn;

	public Sprite SpriteOff;
}
