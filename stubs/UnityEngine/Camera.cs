// Stand-in for UnityEngine's Camera, Screen, QualitySettings and CanvasGroup (Unity engine modules), written for this project's scripts.
using System.Linq;

namespace UnityEngine
{
	// Orthographic projection from the camera's position: the screen spans 2*orthographicSize world units vertically.
	public class Camera : Behaviour
	{
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float pixelWidth => Screen.width * rect.width;
		public float pixelHeight => Screen.height * rect.height;
		public float aspect => pixelWidth / pixelHeight;

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var p = transform.position;
			float vx = (s.x - Screen.width * rect.x) / pixelWidth, vy = (s.y - Screen.height * rect.y) / pixelHeight;
			return new Vector3(p.x + (vx * 2 - 1) * orthographicSize * aspect, p.y + (vy * 2 - 1) * orthographicSize, p.z + s.z);
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	// The display: a host may set the resolutions it offers; SetResolution records what the game asked for.
	public static class Screen
	{
		static Screen() => Reset();

		public static int width { get; set; }
		public static int height { get; set; }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution => new Resolution { width = width, height = height };
		public static Resolution[] resolutions { get; set; }

		internal static void Reset()
		{
			width = 1920; height = 1080; fullScreen = true;
			resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
		}

		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
