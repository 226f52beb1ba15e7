/*
 * Gets, sets or clears the object selected in the current EventSystem, and returns null or does
 * nothing when there is no EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class UISelection
{
	private static GameObject selected => EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;

	public static T Get<T>() where T : Component
	{
		var go = selected;
		// Also null when the selected object has no T.
		return go != null ? go.GetComponent<T>() : null;
	}

	public static void Set(Component target)
	{
		if (EventSystem.current == null)
			return;
		EventSystem.current.SetSelectedGameObject(target != null ? target.gameObject : null);
	}

	public static void Unselect()
	{
		if (EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(null);
	}
}
