/*
 * Keeps a child BulletBlocker under this object's parent and copies this object's position,
 * rotation and scale onto it every in-game frame. When the Destroyable raises Destroyed, both
 * objects are hidden.
 */
using UnityEngine;

public class ShieldManager : MonoBehaviour
{
	private BulletBlocker shield;
	private Destroyable destroyable;

	private void Awake()
	{
		shield = GetComponentInChildren<BulletBlocker>();
		destroyable = GetComponent<Destroyable>();

		destroyable.Destroyed += DestroyShield;

		// Once detached, the shield no longer follows this object, which is why Update copies the
		// transform.
		shield.transform.SetParent(transform.parent);
	}
	private void DestroyShield()
	{
		gameObject.SetActive(false);
		shield.gameObject.SetActive(false);
	}
	private void OnEnable()
	{
		// Re-enabling this object shows the shield again.
		shield.gameObject.SetActive(true);
	}
	private void Update()
	{
		if (!GameManager.InGame)
			return;

		shield.transform.position = transform.position;
		shield.transform.rotation = transform.rotation;
		shield.transform.localScale = transform.localScale;
	}
}
