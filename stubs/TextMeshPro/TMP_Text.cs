// Stand-in for TextMeshPro's text components (TMPro: TMP_Text, TextMeshPro, TextMeshProUGUI), plain holders written for this project's scripts.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { Left, Center, Right }

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = "";
		Material m_fontMaterial;

		public TextAlignmentOptions alignment;

		public virtual string text
		{
			get => m_text;
			// Only stores it; TextMeshPro also redraws the text.
			set => m_text = value;
		}

		public float alpha
		{
			get => color.a;
			set { var c = color; c.a = value; color = c; }
		}

		// The text's own material instance, made on first use as TextMeshPro does.
		public Material fontMaterial
		{
			get => m_fontMaterial ??= new Material(material);
			set => m_fontMaterial = value;
		}
	}

	public class TextMeshPro : TMP_Text { }

	public class TextMeshProUGUI : TMP_Text { }
}
