// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): a working timeline, written for this project's scripts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal object id, target;
		internal bool autoKill = true, unscaled, isRelative;
		internal UpdateType updateType;
		internal float delay, duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve curve;
		internal TweenCallback onComplete, onUpdate;

		internal bool active = true, playing = true, complete, setupDone, sequenced;
		internal float delayElapsed, elapsed;

		// Time inside the current loop (excluding the delay).
		public float position { get; private set; }

		internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

		// Time this tween takes inside a sequence: its delay plus its loops (infinite loops count once).
		internal float SequencedDuration => delay + duration * Math.Max(loops, 1);

		internal float EaseValue(float t)
		{
			if (curve != null) return curve.Evaluate(t);
			return EaseCurves.Evaluate(ease, t);
		}

		internal void Advance(float dt)
		{
			if (!active || !playing || complete) return;
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay) return;
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			GoTo(elapsed + dt);
		}

		// Moves the tween to the given time after its delay, applying values and firing callbacks.
		internal void GoTo(float to)
		{
			if (!active) return;
			if (!setupDone) { setupDone = true; Setup(); }
			elapsed = Math.Max(0f, to);
			bool done = loops >= 0 && elapsed >= FullDuration || duration <= 0f;
			int loop;
			float pos;
			if (done) { loop = Math.Max(loops - 1, 0); pos = duration; }
			else
			{
				loop = (int)(elapsed / duration);
				pos = elapsed - loop * duration;
			}
			position = pos;
			Apply(pos, loop);
			if (!active) return;
			onUpdate?.Invoke();
			if (done && !complete)
			{
				complete = true;
				onComplete?.Invoke();
				if (autoKill && !sequenced) DoKill();
			}
		}

		// Puts the tween back at its start (values included) without firing callbacks.
		internal virtual void ResetToStart()
		{
			elapsed = 0f;
			delayElapsed = 0f;
			complete = false;
			position = 0f;
		}

		internal void DoKill()
		{
			active = false;
			playing = false;
		}

		internal abstract void Setup();

		internal abstract void Apply(float pos, int loop);
	}

	public abstract class Tweener : Tween
	{
		// Turns the tween into a FROM tween (target jumps to the from value, then tweens back to its current value).
		internal abstract void MakeFrom(bool relative, bool hasValue, float value, bool setImmediately);
	}

	internal sealed class ValueTweener<T> : Tweener
	{
		readonly Func<T> getter;
		readonly Action<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T start, end;

		public ValueTweener(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Setup()
		{
			start = getter();
			if (isRelative && add != null) end = add(start, end);
		}

		internal override void MakeFrom(bool relative, bool hasValue, float value, bool setImmediately)
		{
			if (setupDone) return;
			setupDone = true;
			T current = getter();
			T from = hasValue ? (T)(object)value : end;
			if (relative && add != null) from = add(current, from);
			start = from;
			end = current;
			if (setImmediately) setter(start);
		}

		internal override void Apply(float pos, int loop)
		{
			float t = duration > 0f ? pos / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			float e = EaseValue(t);
			if (loopType == LoopType.Incremental) e += loop;
			setter(lerp(start, end, e));
		}

		internal override void ResetToStart()
		{
			base.ResetToStart();
			if (setupDone) setter(start);
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> items = new List<Item>();
		float lastStart;
		int appliedLoop;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		/// <summary>
		/// This stub accepts items at any time, while DOTween locks a sequence against additions
		/// once it has started.
		/// </summary>
		internal Sequence Add(float at, Tween tween, TweenCallback callback)
		{
			if (tween != null)
			{
				if (tween.sequenced || !tween.active) return this;
				tween.sequenced = true;
				tween.playing = true;
				if (tween.loops < 0) tween.loops = 1;
				DOTween.Unregister(tween);
			}
			items.Add(new Item { at = at, tween = tween, callback = callback });
			lastStart = at;
			duration = Math.Max(duration, at + (tween != null ? tween.SequencedDuration : 0f));
			return this;
		}

		internal float End => duration;

		internal float LastStart => lastStart;

		internal void AddInterval(float interval)
		{
			lastStart = duration;
			duration += interval;
		}

		internal override void Setup() { }

		internal override void Apply(float pos, int loop)
		{
			if (loop != appliedLoop)
			{
				appliedLoop = loop;
				RewindItems();
			}
			if (duration > 0f) pos = duration * EaseValue(pos / duration);
			foreach (var item in items.ToArray())
			{
				if (!active) return;
				if (item.callback != null || item.tween == null)
				{
					if (!item.fired && pos >= item.at)
					{
						item.fired = true;
						item.callback?.Invoke();
					}
					continue;
				}
				var child = item.tween;
				float local = pos - item.at - child.delay;
				if (local < 0f || child.complete) continue;
				child.delayElapsed = child.delay;
				child.GoTo(local >= child.FullDuration - 1e-4f ? child.FullDuration : local);
			}
		}

		void RewindItems()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				items[i].fired = false;
				items[i].tween?.ResetToStart();
			}
		}

		internal override void ResetToStart()
		{
			base.ResetToStart();
			appliedLoop = 0;
			RewindItems();
		}
	}
}
