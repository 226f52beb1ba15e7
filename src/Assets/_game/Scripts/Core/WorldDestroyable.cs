using UnityEngine;

/// <summary>
/// Base of the destroyable things of the world (crystals, walls, rocks, jars) that the ActivationManager tracks.
/// </summary>
public abstract class WorldDestroyable : MiniBehaviour
{
	private Destroyable destroyable;

	public Destroyable Destroyable
	{
		get
		{
			if (destroyable == null)
				destroyable = GetComponent<Destroyable>();
			return destroyable;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Destroyable.Destroyed += OnDestroyed;
	}

	protected virtual void OnDestroyed()
	{
	}
}
