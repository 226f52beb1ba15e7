/*
 * Switches on the inspector-assigned UI manager's game object during Awake, before Start runs.
 */
using UnityEngine;

public class GlobalObjects : MonoBehaviour
{
	#region Inspector settings
	[SerializeField]
	private UIManager uiManager;
	#endregion


	#region Init
	private void Awake()
	{
		// Activate ui manager
		uiManager.gameObject.SetActive(true);
	}
	#endregion
}
