/*
 * Drives an on-screen input prompt: a localized caption placed on one of four sides, sorting
 * layers for its sprites, text and particles, the key letter for keyboard bindings, and an
 * optional looping hint animation. The constructor fills the side-to-placement table that
 * UpdateView reads. UpdateView can be called repeatedly because it kills running tweens before
 * starting new ones.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class InputIcon : MonoBehaviour
{
	/// <summary>
	/// Caption local position and alignment for one side of the icon.
	/// </summary>
	internal struct TextSetup
	{
		public Vector2 Position;
		public TextAlignmentOptions Alignement;

		public TextSetup(Vector2 pos, TextAlignmentOptions alignement)
		{ Position = pos; Alignement = alignement; }
	}

	[SerializeField] Transform button;
	[SerializeField] Transform stickAnim;
	[SerializeField] SpriteRenderer mouseAnim;
	[SerializeField] ParticleSystem signal;
	[SerializeField] TMP_Text title;
	[SerializeField] TMP_Text keySymbolText;
	[SerializeField] MeshRenderer titleMesh;
	[SerializeField] MeshRenderer keySymbolMesh;
	[SerializeField] SpriteRenderer[] keySymbolIcons;
	[SerializeField] SpriteRenderer[] spritesBotToTop;

	readonly Dictionary<Direction, TextSetup> TextSetups;

	void Awake() => signal.gameObject.SetActive(false);

	public void UpdateView(string action = "", bool withAnimation = false, bool withText = true, string overrideText = "", bool hold = false, Direction textPos = Direction.Down, string sortingLayer = "UI", int sortingOrderBase = 150)
	{
		// An overrideText replaces the action name only in the localization key; the binding
		// lookup below still uses action.
		title.text = withText ? Loc.Get("InputPrompt/" + (overrideText != "" ? overrideText : action), true) : "";
		title.rectTransform.localPosition = TextSetups[textPos].Position;
		title.alignment = TextSetups[textPos].Alignement;
		signal.gameObject.SetActive(withAnimation);

		// Orders stack upward from sortingOrderBase: sprites take base plus their index, key icons
		// +6, text +8 and particles +12, so the layering holds while there are six sprites or
		// fewer.
		signal.SetAllSortingLayers(sortingLayer, sortingOrderBase + 12);
		titleMesh.sortingLayerName = sortingLayer;
		titleMesh.sortingOrder = sortingOrderBase + 8;

		for (int i = 0; i < spritesBotToTop.Length; i++)
		{
			spritesBotToTop[i].sortingLayerName = sortingLayer;
			spritesBotToTop[i].sortingOrder = sortingOrderBase + i;
		}

		foreach (var icon in keySymbolIcons)
		{
			icon.sortingLayerName = sortingLayer;
			icon.sortingOrder = sortingOrderBase + 6;
		}

		if (keySymbolMesh != null)
		{
			keySymbolMesh.sortingLayerName = sortingLayer;
			keySymbolMesh.sortingOrder = sortingOrderBase + 8;
		}

		// The key letter is refreshed only on keyboard and mouse.
		if (DeviceManager.CurrentDevice == InputDeviceType.KeyboardMouse) SetKeySymbol(InputHelper.GetInputFromAction<KeyboardInputId>(action));

		if (withAnimation)
		{
			// The mouse animation is picked first, then the stick, then the button;
			// SetUpdate(true) keeps these loops playing when the time scale is zero.
			if (mouseAnim != null) { mouseAnim.DOKill(); mouseAnim.SetAlpha(1); mouseAnim.DOFade(0f, 0.25f).SetEase(Ease.OutCubic).SetUpdate(true).SetLoops(-1, LoopType.Yoyo); }
			else if (stickAnim != null) { stickAnim.DOKill(); stickAnim.SetEulerZ(30); stickAnim.DOLocalRotate(new Vector3(0, 0, -30), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetUpdate(true); }
			else
			{
				if (button == null) { Debug.LogWarning(this + " is null !" + name); return; }
				button.DOKill();
				button.SetLocalY(0);
				// A hold prompt uses a slower one-second ease-out press instead of the quick
				// 0.25-second bob.
				if (hold) button.DOLocalMoveY(-0.1f, 1f).SetEase(Ease.OutExpo).SetUpdate(true).SetLoops(-1, LoopType.Yoyo);
				else button.DOLocalMoveY(-0.1f, 0.25f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
			}
		}
	}

	void SetKeySymbol(KeyboardInputId symbol)
	{
		if (keySymbolText == null) return;

		// Arrow keys show an icon instead of text, and only the icon named exactly like the key
		// stays enabled.
		if (symbol.Str().Contains("Arrow"))
		{
			keySymbolText.text = "";
			foreach (var icon in keySymbolIcons) icon.enabled = icon.name == symbol.Str();
		}
		else
		{
			// With layout index 1, W, A and Semicolon are shown as Z, Q and M.
			var azerty = UserSettingsData.KeyboardLayout == 1;
			if (symbol == KeyboardInputId.Semicolon && azerty) symbol = KeyboardInputId.M;
			if (symbol == KeyboardInputId.W) symbol = azerty ? KeyboardInputId.Z : KeyboardInputId.W;
			if (symbol == KeyboardInputId.A) symbol = azerty ? KeyboardInputId.Q : KeyboardInputId.A;

			keySymbolText.text = symbol.Str().ToUpper();
		}
	}

	public InputIcon() : base()
	{
		Dictionary<Direction, TextSetup> dic = new Dictionary<Direction, TextSetup>();
		dic.Add(Direction.Down, new TextSetup(new Vector2(0, -1.1f), TextAlignmentOptions.Center));
		dic.Add(Direction.Up, new TextSetup(new Vector2(0, 1.1f), TextAlignmentOptions.Center));
		dic.Add(Direction.Left, new TextSetup(new Vector2(-3.8f, 0), TextAlignmentOptions.Right));
		dic.Add(Direction.Right, new TextSetup(new Vector2(3.8f, 0), TextAlignmentOptions.Left));
		TextSetups = dic;
	}
}
