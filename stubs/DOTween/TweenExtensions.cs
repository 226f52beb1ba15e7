// Stand-in for DOTween's tween settings and control extensions (DG.Tweening), written for this project's scripts.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }

		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.updateType = updateType;
			t.unscaled = isIndependentUpdate;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

		/// <summary>
		/// Returns the tween unchanged in this stub, while DOTween uses the flag to decide whether
		/// the tween goes back to its pool when killed.
		/// </summary>
		public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

		public static T From<T>(this T t) where T : Tweener { t.MakeFrom(false, false, 0f, true); return t; }

		public static T From<T>(this T t, bool isRelative) where T : Tweener { t.MakeFrom(isRelative, false, 0f, true); return t; }

		public static T From<T>(this T t, float fromValue, bool setImmediately = true, bool isRelative = false) where T : Tweener
		{
			t.MakeFrom(isRelative, true, fromValue, setImmediately);
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) => s.Add(s.End, t, null);

		public static Sequence Join(this Sequence s, Tween t) => s.Add(s.LastStart, t, null);

		public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.End, null, callback);
	}

	public static class TweenExtensions
	{
		public static bool IsActive(this Tween t) => t != null && t.active;

		public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;

		public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active || t.sequenced) return;
			if (complete && t.loops >= 0) t.GoTo(t.FullDuration);
			t.DoKill();
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = false;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = true;
			return t;
		}

		public static void Restart(this Tween t, bool includeDelay = true) => BackToStart(t, includeDelay, true);

		public static void Rewind(this Tween t, bool includeDelay = true) => BackToStart(t, includeDelay, false);

		static void BackToStart(Tween t, bool includeDelay, bool play)
		{
			if (t == null || !t.active) return;
			float delayDone = t.delayElapsed;
			t.ResetToStart();
			if (!includeDelay) t.delayElapsed = delayDone;
			t.playing = play;
		}
	}
}
