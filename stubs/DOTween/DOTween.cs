// Stand-in for DOTween's static entry points DOTween and DOVirtual (DG.Tweening), written for this project's scripts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenUpdater updater;

		// The updater's object is gone when the world was reset: the tweens of that world go with it.
		static void CheckWorld()
		{
			if (updater == null) tweens.Clear();
		}

		internal static T Register<T>(T tween) where T : Tween
		{
			CheckWorld();
			if (updater == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenUpdater>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Unregister(Tween tween) => tweens.Remove(tween);

		internal static void Tick(UpdateType type, float scaledDt, float unscaledDt)
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.active || t.updateType != type) continue;
				if (t.target is UnityEngine.Object o && o == null) { t.DoKill(); continue; }
				try
				{
					t.Advance(t.unscaled ? unscaledDt : scaledDt);
				}
				catch (Exception e)
				{
					// As DOTween's safe mode: a tween whose target or callback fails is killed, the game goes on
					// (the error is reported like any error thrown from a script's message).
					Engine.Report(e);
					t.DoKill();
				}
			}
			tweens.RemoveAll(t => !t.active);
		}

		static bool Matches(Tween t, object targetOrId) =>
			t.active && targetOrId != null && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId));

		public static int Kill(object targetOrId, bool complete = false)
		{
			CheckWorld();
			int count = 0;
			foreach (var t in tweens.ToArray())
			{
				if (!Matches(t, targetOrId)) continue;
				t.Kill(complete);
				count++;
			}
			return count;
		}

		public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
		{
			CheckWorld();
			foreach (var t in tweens)
				if (Matches(t, targetOrId) && !t.complete && (!alsoCheckIfIsPlaying || t.playing)) return true;
			return false;
		}

		/// <summary>
		/// Does nothing in this stub; in DOTween it sets how many tweeners and sequences its pools
		/// hold.
		/// </summary>
		public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

		public static Sequence Sequence() => Register(new Sequence());

		internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, object target = null)
		{
			var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, add) { target = target };
			return Register(t);
		}

		internal static Tweener FloatTween(Func<float> getter, Action<float> setter, float endValue, float duration, object target = null) =>
			Make(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, target);

		internal static Tweener Vector2Tween(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration, object target = null) =>
			Make(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b, target);

		internal static Tweener Vector3Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, object target = null) =>
			Make(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, target);

		internal static Tweener ColorTween(Func<Color> getter, Action<Color> setter, Color endValue, float duration, object target = null) =>
			Make(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), target);

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) => FloatTween(getter, setter, endValue, duration);

		public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) => Vector2Tween(getter, setter, endValue, duration);

		public static Tweener To(Func<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration) =>
			Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

		public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) => ColorTween(getter, setter, endValue, duration);

		public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration) =>
			FloatTween(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);
	}

	// The hidden object that ticks every tween on the engine's loop.
	internal sealed class DOTweenUpdater : MonoBehaviour
	{
		void Update() => DOTween.Tick(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);

		void FixedUpdate() => DOTween.Tick(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var s = DOTween.Sequence();
			s.AddInterval(delay);
			s.Add(delay, null, callback);
			s.unscaled = ignoreTimeScale;
			return s;
		}
	}
}
