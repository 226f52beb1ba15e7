using TMPro;
using UnityEngine;

// Options' info box: describes the selected control mode on the controls panel
public class InfoBox : MonoBehaviour
{
	[SerializeField] private TMP_Text text;
	[SerializeField] private int controlsPanelIndex;

	public void DisplayControlMode(ScrollingSelection controlMode, int panelIndex)
	{
		var show = panelIndex == controlsPanelIndex;
		gameObject.SetActive(show);
		// Value is cast to ControlModeType and its name builds the loc key
		// "Menu/Options/ControlMode<name>Desc"; the text is cleared when hidden.
		text.text = show ? Loc.Get("Menu/Options/ControlMode" + (ControlModeType)controlMode.Value + "Desc") : "";
	}
}
