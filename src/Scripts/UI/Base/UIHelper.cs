using System.Collections.Generic;
using UnityEngine;

public static class UIHelper
{
	// Lines up the active items side by side, centred on their parent's origin
	public static void DistributeX<T>(List<T> items, float spacing = 60f) where T : Component
	{
		var active = items.FindAll(item => item.gameObject.activeSelf);
		var start = -spacing * (active.Count - 1) / 2f;
		for (int i = 0; i < active.Count; i++)
			active[i].transform.SetLocalX(start + spacing * i);
	}
}
