// Stand-in for UnityEngine.UI (Selectable, Button, Toggle, Slider, Graphic, Image, effects), written for this project's scripts.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

		internal static readonly List<Selectable> all = new List<Selectable>();
		[SerializeField] bool m_Interactable = true;
		bool isPointerInside, isPointerDown, hasSelection;

		public bool interactable
		{
			get => m_Interactable;
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
			}
		}

		/// <summary>
		/// The state is only computed in this stub and never shown, unlike Unity's Selectable,
		/// which applies a colour tint, sprite swap or animation to its target graphic whenever the
		/// state changes.
		/// </summary>
		protected SelectionState currentSelectionState =>
			!IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed : hasSelection ? SelectionState.Selected : isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}

		protected override void OnEnable() => all.Add(this);
		protected override void OnDisable() { all.Remove(this); isPointerInside = isPointerDown = hasSelection = false; }

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		// Automatic navigation: the nearest active interactable selectable lying in the move direction.
		public virtual void OnMove(AxisEventData eventData)
		{
			Vector3 dir = eventData.moveDir switch { MoveDirection.Left => Vector3.left, MoveDirection.Right => Vector3.right, MoveDirection.Up => Vector3.up, MoveDirection.Down => Vector3.down, _ => Vector3.zero };
			if (dir == Vector3.zero) return;
			Selectable best = null;
			float bestScore = 0;
			foreach (var s in all)
			{
				if (s == this || s == null || !s.IsInteractable()) continue;
				Vector3 d = s.transform.position - transform.position;
				float dot = Vector3.Dot(dir, d);
				if (dot <= 0) continue;
				float score = dot / d.sqrMagnitude;
				if (score > bestScore) { bestScore = score; best = s; }
			}
			if (best != null && best.IsActive()) best.Select();
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			// Only OnDisable clears this flag, since this stub has no pointer-up handler, unlike
			// Unity, where releasing the pointer resets it; so after one left press
			// currentSelectionState stays Pressed until disabled.
			isPointerDown = true;
		}

		public virtual void OnPointerEnter(PointerEventData eventData) => isPointerInside = true;
		public virtual void OnPointerExit(PointerEventData eventData) => isPointerInside = false;
		public virtual void OnSelect(BaseEventData eventData) => hasSelection = true;
		public virtual void OnDeselect(BaseEventData eventData) => hasSelection = false;
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		void Press()
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;

		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		void InternalToggle()
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
	}

	public class Slider : Selectable, IDragHandler
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
		[SerializeField] bool m_WholeNumbers;

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
		public float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

		float stepSize => m_WholeNumbers ? 1 : (m_MaxValue - m_MinValue) * 0.1f;

		void Set(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}

		// Horizontal slider: left/right change the value, up/down navigate.
		public override void OnMove(AxisEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) { base.OnMove(eventData); return; }
			if (eventData.moveDir == MoveDirection.Left) Set(value - stepSize);
			else if (eventData.moveDir == MoveDirection.Right) Set(value + stepSize);
			else base.OnMove(eventData);
		}

		/// <summary>
		/// The body is empty in this stub, so dragging never changes the value; in Unity a
		/// left-button drag moves the handle and sets the value from the pointer position.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData) { }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public Material material { get; set; }
		public RectTransform rectTransform => transform as RectTransform;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		[SerializeField] float m_FillAmount = 1;
		/// <summary>
		/// Uses the sprite's pixel rect size as it is, whereas Unity scales it by the image's
		/// pixels per unit.
		/// </summary>
		public void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
	}

	public abstract class BaseMeshEffect : UIBehaviour { }

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
	}

	public class Outline : Shadow { }
}
