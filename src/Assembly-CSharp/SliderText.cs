/*
 * Shows the Slider found on this object or a parent in this object's TMP text, either as a
 * percentage of its range or as the rounded value, and refreshes on each change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Shows the value of the slider it belongs to
public class SliderText : MonoBehaviour
{
	[SerializeField] private bool percent = true;

	private Slider slider;
	private TMP_Text text;

	private void Awake()
	{
		UpdateText();
		slider.onValueChanged.AddListener(v => UpdateText());
	}

	public void UpdateText()
	{
		if (slider == null)
		{
			slider = GetComponentInParent<Slider>();
			text = GetComponent<TMP_Text>();
		}
		// A range of 0 to 10 at 2.5 gives 25%; a range with max not above min shows 0%.
		var ratio = slider.maxValue > slider.minValue ? (slider.value - slider.minValue) / (slider.maxValue - slider.minValue) : 0f;
		text.text = percent ? Mathf.RoundToInt(ratio * 100f) + "%" : Mathf.RoundToInt(slider.value).ToString();
	}
}
