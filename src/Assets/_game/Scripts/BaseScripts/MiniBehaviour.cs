/*
 * Gives game objects a shared base that turns the GameManager and Player static events into
 * overridable hooks. It subscribes to those events in Awake and unsubscribes in OnDestroy. The
 * location hook runs at most once per object. The state hook runs once until the next game reset
 * re-arms it. Per-frame work reaches MiniUpdate and MiniFixedUpdate only while GameManager.State
 * is Game.
 */
using UnityEngine;

public abstract class MiniBehaviour : MonoBehaviour
{
	/// <summary>
	/// isLoaded is set once and never cleared, so OnGameLocationLoaded cannot fire twice for the
	/// same object.
	/// </summary>
	private bool isLoaded;
	private bool isStateLoaded;

	protected virtual void Awake()
	{
		// These are static events, so subclasses that override Awake or OnDestroy must call the
		// base versions to keep subscribe and unsubscribe paired.
		GameManager.GlobalObjectLoaded += OnGlobalObjectLoaded;
		GameManager.GameStateLoaded += OnGameStateLoadedHandler;
		GameManager.GameLocationLoaded += OnGameLocationLoadedHandler;
		GameManager.GameReset += OnGameReset;
		Player.Restored += OnPlayerRestored;
	}

	protected virtual void OnDestroy()
	{
		GameManager.GlobalObjectLoaded -= OnGlobalObjectLoaded;
		GameManager.GameStateLoaded -= OnGameStateLoadedHandler;
		GameManager.GameLocationLoaded -= OnGameLocationLoadedHandler;
		GameManager.GameReset -= OnGameReset;
		Player.Restored -= OnPlayerRestored;
	}

	private void OnGameReset()
	{
		// Clearing the flag is what lets the next GameStateLoaded event run OnGameStateLoaded
		// again after a reset.
		isStateLoaded = false;
	}

	private void OnGameLocationLoadedHandler()
	{
		if (!isLoaded)
		{
			OnGameLocationLoaded();
		}

		isLoaded = true;
	}

	private void OnGameStateLoadedHandler()
	{
		if (!isStateLoaded)
		{
			OnGameStateLoaded();
		}

		isStateLoaded = true;
	}

	protected virtual void OnGlobalObjectLoaded()
	{

	}

	protected virtual void OnGameLocationLoaded()
	{

	}

	protected virtual void OnGameStateLoaded()
	{

	}

	protected virtual void OnPlayerRestored()
	{

	}

	protected virtual void MiniFixedUpdate()
	{

	}

	protected virtual void MiniUpdate()
	{

	}

	private void FixedUpdate()
	{
		if (GameManager.State == GameState.Game)
		{
			MiniFixedUpdate();
		}
	}

	private void Update()
	{
		if (GameManager.State == GameState.Game)
		{
			MiniUpdate();
		}
	}
}
