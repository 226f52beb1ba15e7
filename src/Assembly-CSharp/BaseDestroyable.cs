/*
 * Base for objects that can be damaged and destroyed: it holds the inspector bomb flag and
 * supershot damage coefficient, and declares empty virtual hooks for collision, damage and
 * destruction for subclasses to override.
 */
using UnityEngine;

public class BaseDestroyable : MiniBehaviour
{

	[SerializeField] private float dmgCoefSupershot = 1;
	[SerializeField] private bool destroyableByBomb = false;

	// Properties

	public bool IsDestroyed { get; protected set; }
	public bool DestroyableByBomb
	{
		get { return destroyableByBomb; }
	}
	public float DamageCoefSuperEmission
	{
		get { return dmgCoefSupershot; }
	}



	public virtual void CheckCollision(GameObject incomingGo, float damage, Vector2 contact, bool triggerFx = true) { }
	public virtual void GetDamaged(float damage, string damagerTag = "", Vector2 contact = default, bool triggerFx = true, bool byPassModuleCheck = false) { }
	public virtual void GetDestroyed(string damagerTag = null) { }
}
