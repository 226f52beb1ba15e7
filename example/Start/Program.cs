using System;
using System.IO;
using UnityEngine;

// The start: plays Unity's part for the game. Sets the data folder, loads the first scene, runs frames.
// Usage: Start [frames] [--data DIR]
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		string data = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (!int.TryParse(args[i], out frames)) { Console.Error.WriteLine("usage: Start [frames] [--data DIR]"); return 2; }
		}
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;

		Scenes.Start();
		Engine.Run(frames);

		foreach (Exception e in Engine.Exceptions) Console.Error.WriteLine(e);
		IScreen screen = UIManager.CurrentScreen;
		Console.WriteLine($"After {frames} frames: {(screen != null ? screen.gameObject.name : "no screen")} open, {Engine.Exceptions.Count} exception(s).");
		return Engine.Exceptions.Count == 0 && screen != null && screen.IsOpen ? 0 : 1;
	}
}
