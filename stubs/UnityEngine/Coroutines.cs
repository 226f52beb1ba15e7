// Stand-in for Unity's coroutine types (Coroutine, YieldInstruction, WaitForSeconds...), written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingFor;
		float resumeAt;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		internal void Wait(object y)
		{
			waitingFor = y;
			yieldFrame = Time.frameCount;
			if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}

		internal bool IsWaitingFor(Coroutine c) => !done && waitingFor == c;

		internal bool Ready()
		{
			switch (waitingFor)
			{
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case WaitForSeconds _: return Time.frameCount > yieldFrame && Time.time >= resumeAt;
				// Any other yielded value, null included, resumes a frame later, as null does in
				// Unity.
				default: return Time.frameCount > yieldFrame;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) => waitTime = time;

		/// <summary>
		/// Reset here leaves the deadline set, unlike Unity's, which clears it; the getter clears
		/// it itself once time is up.
		/// </summary>
		public override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until) return true;
				until = -1f;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
		public override bool keepWaiting => predicate();
	}
}
