using System.Collections.Generic;
using UnityEngine;

public static class UIHelper
{
	/// <summary> Lines up the active elements on X, centred on their parent's origin. A spacing of 0 keeps the one between the first two elements. </summary>
	public static void DistributeX<T>(List<T> elements, float spacing = 0) where T : Component
	{
		var actives = elements.FindAll(e => e.gameObject.activeSelf);
		if (spacing == 0 && elements.Count > 1)
			spacing = Mathf.Abs(elements[1].transform.localPosition.x - elements[0].transform.localPosition.x);

		for (int i = 0; i < actives.Count; i++)
			actives[i].transform.SetLocalX((i - (actives.Count - 1) / 2f) * spacing);
	}
}
