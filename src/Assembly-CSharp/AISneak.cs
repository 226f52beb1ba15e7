/*
 * Makes an enemy vanish or reappear at a random tile of its location. When the location loads, it
 * gathers candidate positions inside a child RectTransform named SpawnArea from the location's
 * tilemaps. Initialize starts the enemy faded out and unhittable, and StartAction then runs Appear
 * or Disappear as the data says. Each direction has a busy flag that blocks repeats until its
 * delay ends and the hit collider is switched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;

public class AISneak : MiniBehaviour, IPatternable
{
	[SerializeField] private Sprite[] onlySpawnOnSprites = null;

	private List<Vector2> spawnPositions;
	private RectTransform spawnArea;

	private bool sneakingIn;
	private bool sneakingOut;

	public bool debugLog;

	public AISneakData Data { get; set; }
	public bool Activated { get; set; }
	public bool IsSpitter { get; private set; }
	public Enemy Enemy { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Enemy = GetComponent<Enemy>();

		sneakingIn = false;
		sneakingOut = false;
	}
	protected override void OnGameLocationLoaded()
	{
		spawnArea = gameObject.GetComponentNamed<RectTransform>("SpawnArea");

		Location location = GetComponentInParent<Location>();
		// Spitters are picked out by their GameObject name.
		IsSpitter = name.Contains("Spitter");

		bool emptyReceptacle = location != null && location.Water == null && location.WaterBlue == null && location.WaterSoiled == null && location.WaterDungeon == null && location.WaterGold == null;

		// With no location, no water tilemap at all, or no SpawnArea, spawnPositions stays null
		// and Appear does nothing.
		if (location == null || emptyReceptacle || spawnArea == null)
			return;

		// Spitters use the PickSprite filter with onlySpawnOnSprites over the water tilemaps;
		// others use PickEmpty over the water, hole and wall tilemaps.
		spawnPositions = IsSpitter ?
			TilemapParser.GetTilePos(spawnArea, TileFilter.PickSprite, onlySpawnOnSprites, location.Water, location.WaterBlue, location.WaterDungeon, location.WaterSoiled, location.WaterGold) :
			TilemapParser.GetTilePos(spawnArea, TileFilter.PickEmpty, null, location.Water, location.WaterBlue, location.WaterDungeon, location.WaterSoiled, location.WaterGold, location.Hole, location.Wall);


		if (debugLog)
			spawnPositions.Log(name);
	}

	public void Initialize()
	{
		Enemy.ColliderHit.enabled = false;
		Enemy.ShipSetFade(0);
	}
	public void StartAction(float properStartTime)
	{
		Activated = true;

		switch (Data.Action)
		{
			case SneakAction.Appear:
				Appear();
				break;
			case SneakAction.Disappear:
				Disappear();
				break;
		}
	}
	private void Appear()
	{
		if(spawnPositions != null && spawnPositions.Count > 0)
		{
			Enemy.transform.position = spawnPositions.GetRandom();
			SneakLogic(true);
		}
	}
	private void Disappear()
	{		
		SneakLogic(false);
	}
	private void SneakLogic(bool appear)
	{
		if (appear)
		{
			if (sneakingIn)
				return;

			sneakingIn = true;
			EnemyFx.SneakIn(this);
			// The collider turns on and the flag clears after the same delay, so a second Appear
			// within that window is ignored.
			DOVirtual.DelayedCall(EnemyData.AISneakAppearDelay, delegate { Enemy.ColliderHit.enabled = true; });
			DOVirtual.DelayedCall(EnemyData.AISneakAppearDelay, delegate { sneakingIn = false; });
		}
		else
		{
			if (sneakingOut)
				return;

			sneakingOut = true;
			EnemyFx.SneakOut(this);
			DOVirtual.DelayedCall(EnemyData.AISneakDisappear, delegate { Enemy.ColliderHit.enabled = false; });
			DOVirtual.DelayedCall(EnemyData.AISneakDisappear, delegate { sneakingOut = false; });
		}
	}
	/// <summary>
	/// Only clears Activated; delayed calls already scheduled still run.
	/// </summary>
	public void StopAction()
	{
		Activated = false;
	}
}
