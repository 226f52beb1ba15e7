using UnityEngine;

// Tab buttons: one selected tab at a time
public class SGButtonGroup : MonoBehaviour
{
	private SGButton[] buttons;

	public void Select(int index)
	{
		if (buttons == null)
			buttons = GetComponentsInChildren<SGButton>(true);
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i == index)
				buttons[i].SelectTab();
			else
				buttons[i].DeselectTab();
		}
	}
}
