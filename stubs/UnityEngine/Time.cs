// Stand-in for UnityEngine.Time (Unity engine core), written for this project's scripts.
namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta, unscaledDelta;
		internal static bool inFixedStep;

		static float scaledTime;
		public static float time => inFixedStep ? fixedTime : scaledTime;
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
		public static float unscaledDeltaTime => unscaledDelta;
		/// <summary>
		/// Here this is just the last scaled frame delta, without Unity's smoothing over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime => scaledDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static float fixedTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDelta = dt;
			scaledDelta = dt * timeScale;
			scaledTime += scaledDelta;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			scaledTime = unscaledTime = realtimeSinceStartup = fixedTime = 0f;
			scaledDelta = unscaledDelta = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
			inFixedStep = false;
		}
	}
}
