// Stand-in for UnityEngine.Application (Unity engine core), written for this project's scripts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, French = 14, Unknown = 42 }


	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

		// The setter is stand-in only: the host chooses the folder.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; PlayerPrefs.Load(); }
		}

		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Stand-in only: what Quit and OpenURL were asked to do.
		public static bool QuitRequested { get; private set; }
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }

		internal static void Reset() { QuitRequested = false; OpenedUrls.Clear(); }
	}
}
