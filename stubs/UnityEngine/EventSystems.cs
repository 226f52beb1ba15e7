// Stand-in for UnityEngine.EventSystems (EventSystem, event data, handler interfaces), written for this project's scripts.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public enum MoveDirection { Left, Up, Right, Down }

	public class BaseEventData
	{
		/// <summary>
		/// The event system is dropped here, unlike Unity, whose data keeps it to reach the input
		/// module and selected object.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public InputButton button { get; set; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public MoveDirection moveDir { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public bool alreadySelecting { get; private set; }

		/// <summary>
		/// The latest enabled system becomes current here, while in Unity the first enabled one
		/// stays current.
		/// </summary>
		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// A nested call returns silently here; Unity logs an error for it.
			if (alreadySelecting || selected == currentSelectedGameObject) return;
			alreadySelecting = true;
			Send<IDeselectHandler>(currentSelectedGameObject, h => h.OnDeselect(pointer));
			currentSelectedGameObject = selected;
			Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
			alreadySelecting = false;
		}

		// Stand-in only: what the input module does when the submit button / a direction is pressed.
		public void Submit() => Send<ISubmitHandler>(currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(this)));
		public void Move(MoveDirection dir) => Send<IMoveHandler>(currentSelectedGameObject, h => h.OnMove(new AxisEventData(this) { moveDir = dir }));

		static void Send<T>(GameObject go, System.Action<T> call) where T : class, IEventSystemHandler
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (var h in go.GetComponents<T>())
				if (!(h is Behaviour b) || b.isActiveAndEnabled) call(h);
		}
	}
}
