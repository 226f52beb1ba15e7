using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh stand-in world and its own data folder.
public abstract class GameTest : IDisposable
{
	protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(DataFolder);
		Application.persistentDataPath = DataFolder;
		Engine.Reset();
		// The game's clock is static: a test starts unpaused at normal speed
		PauseManager.Resume();
		SGTime.Init();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Directory.Delete(DataFolder, true);
	}

	// Runs frames and fails on any exception a script threw meanwhile.
	protected static void Frames(int count = 1, float dt = 1f / 60f)
	{
		Engine.Run(count, dt);
		Assert.Empty(Engine.Exceptions);
	}
}
