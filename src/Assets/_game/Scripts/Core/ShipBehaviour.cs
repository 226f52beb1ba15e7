/*
 * Shared base for ships. Awake looks up and caches the ship's components, using fallbacks when
 * named children are absent, and the public methods apply fade, shadow alpha and sorting layer
 * across the cached renderers. Surface-crossing flags and a serializable status record come from
 * the inspector. Movable reads ColliderHit, Rotable, Status and IsPlayer from here and calls
 * SetSortingLayer, so this Awake must run before those are used.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StatusData
{
	public bool ResistStun;
}

public abstract class ShipBehaviour : MiniBehaviour
{
	[SerializeField] private bool canOverWater;
	/// <summary>
	/// Unlike the other two surface flags, this one defaults to true.
	/// </summary>
	[SerializeField] private bool canOverWaterDeep = true;
	[SerializeField] private bool canOverHole;
	[SerializeField] private StatusData statusData;

	public SpriteRenderer[] OtherSpritesCastingShadows;

	private AINavigation aiNavigation;

	public bool CanOverHole
	{
		get { return canOverHole; }
	}

	public bool CanOverWater
	{
		get { return canOverWater; }
	}

	public bool CanOverWaterDeep
	{
		get { return canOverWaterDeep; }
	}

	public StatusData StatusData
	{
		get { return statusData; }
	}

	public Animator Animator { get; private set; }
	public MonoBehaviour[] AllMonos { get; private set; }
	public Collider2D ColliderHit { get; private set; }
	public Collider2D ColliderPhysic { get; private set; }
	public Destroyable Destroyable { get; private set; }
	public Movable Movable { get; private set; }
	public IMovable IMovable { get; private set; }
	public ParticleSystem Particle { get; private set; }
	public Rigidbody2D Rigid { get; private set; }
	public Rotable Rotable { get; private set; }
	public Transform Effects { get; private set; }
	public Transform Tweenable { get; private set; }
	public Transform Weapons { get; private set; }
	public SpriteRenderer Sprite { get; private set; }
	public SpriteRenderer[] Sprites { get; private set; }
	public SurfaceHandler SurfaceHandler { get; private set; }
	public SpriteReflection Reflection { get; set; }
	public List<SpriteShadow> Shadows { get; set; }
	public ParticleSystem ParticleStun { get; set; }
	public StatusManager Status { get; protected set; }
	public AINavigation AINavigation
	{
		get
		{
			// Created on first access by adding an AINavigation component, so ships that never use
			// it carry none.
			if (aiNavigation == null)
			{
				aiNavigation = gameObject.AddComponent<AINavigation>();
			}

			return aiNavigation;
		}
	}

	public bool Active { get; protected set; }
	public bool IsPlayer { get; protected set; }

	protected override void Awake()
	{
		base.Awake();

		// A ship counts as the player if it has a Player component. Movable uses this to skip the
		// enemy speed modifier.
		IsPlayer = GetComponent<Player>() != null;

		Animator = GetComponentInChildren<Animator>();
		Tweenable = gameObject.GetComponentNamed<Transform>("Tweenable");
		ColliderHit = gameObject.GetComponentNamed<Collider2D>("ColliderHit");

		// The hit collider is searched in this order: a child named ColliderHit, then a collider
		// on this object, then any child collider, including inactive ones.
		if (ColliderHit == null)
		{
			ColliderHit = GetComponent<Collider2D>();
		}

		if (ColliderHit == null)
		{
			ColliderHit = GetComponentInChildren<Collider2D>(true);
		}

		ColliderPhysic = gameObject.GetComponentNamed<Collider2D>("ColliderPhysic");

		// Without a separate physics collider, one collider serves both roles, so when Jump
		// disables ColliderHit it also disables physics collision.
		if (!ColliderPhysic)
		{
			ColliderPhysic = ColliderHit;
		}

		AllMonos = GetComponentsInChildren<MonoBehaviour>(true);
		Destroyable = GetComponent<Destroyable>();
		Movable = GetComponent<Movable>();
		IMovable = GetComponent<IMovable>();
		Particle = GetComponentInChildren<ParticleSystem>();
		Rigid = GetComponent<Rigidbody2D>();
		Rotable = GetComponent<Rotable>();
		Effects = gameObject.GetComponentNamed<Transform>("Effects");
		Weapons = gameObject.GetComponentNamed<Transform>("Weapons");
		Sprite = gameObject.GetComponentNamed<SpriteRenderer>("Sprite");

		if (Sprite == null)
		{
			Sprite = gameObject.GetComponentInChildren<SpriteRenderer>(true);
		}

		// Includes inactive children, so fade and sorting changes also reach sprites that are
		// hidden now.
		Sprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		SurfaceHandler = GetComponentInChildren<SurfaceHandler>();
	}

	public void ShipSetFade(float value)
	{
		foreach (var item in Sprites)
		{
			// Reading material gives each renderer its own material instance, so fading this ship
			// leaves other ships' sprites unchanged.
			item.material.SetFloat("_Fade", value);
		}

		// Shadows is assigned from outside, not in Awake, and must be set before this method or
		// SetShadowsAlpha runs.
		foreach (var item in Shadows)
		{
			item.SetAlphaRatio(value);
		}

		if (Reflection != null)
		{
			Reflection.SetAlphaRatio(value);
		}
	}

	public void SetShadowsAlpha(float value)
	{
		foreach (var item in Shadows)
		{
			item.SetAlphaRatio(value);
		}
	}

	public void SetSortingLayer(string sortingLayer)
	{
		// Uses the Movable found in Awake, so trails change sorting layer together with the
		// sprites.
		foreach (var item in Movable.Trails)
		{
			item.sortingLayerName = sortingLayer;
		}

		foreach (var item in Sprites)
		{
			item.sortingLayerName = sortingLayer;
		}
	}
}
