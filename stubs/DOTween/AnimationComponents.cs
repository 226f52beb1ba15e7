// Stand-in for DOTween Pro's animation components (DG.Tweening: DOTweenPath, DOTweenAnimation), written for this project's scripts.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public abstract class ABSAnimationComponent : MonoBehaviour
	{
		public float duration = 1f;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public bool autoPlay = true;
		public bool autoKill = true;
		public bool isRelative;
		[System.NonSerialized] public Tween tween;
		public UnityEngine.Events.UnityEvent onComplete = new UnityEngine.Events.UnityEvent();

		protected abstract Tweener CreateTweener();

		protected void CreateTween()
		{
			tween = CreateTweener().SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).OnComplete(onComplete.Invoke);
			if (!autoPlay) tween.Pause();
		}

		protected virtual void Awake() => CreateTween();

		protected virtual void OnDestroy() => tween.Kill();

		public void DOPlay() => tween.Play();

		public void DOPause() => tween.Pause();

		public void DORewind() => tween.Rewind();

		public void DORestart()
		{
			if (!tween.IsActive()) CreateTween();
			tween.Restart();
		}
	}
}

namespace DG.Tweening
{
	// Moves its object along its waypoints (straight lines, constant speed).
	public class DOTweenPath : ABSAnimationComponent
	{
		public List<Vector3> wps = new List<Vector3>();
		public bool isLocal;

		protected override Tweener CreateTweener()
		{
			var origin = isLocal ? transform.localPosition : transform.position;
			var points = new List<Vector3> { origin };
			foreach (var wp in wps) points.Add(isRelative ? origin + wp : wp);
			var lengths = new float[points.Count];
			for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			float total = lengths[lengths.Length - 1];
			var tr = transform;
			return DOTween.FloatTween(() => 0f, p =>
			{
				var pos = points[points.Count - 1];
				float d = p * total;
				for (int i = 1; i < points.Count; i++)
				{
					if (d > lengths[i] && i < points.Count - 1) continue;
					float seg = lengths[i] - lengths[i - 1];
					pos = seg > 0f ? points[i - 1] + (points[i] - points[i - 1]) * ((d - lengths[i - 1]) / seg) : points[i];
					break;
				}
				if (isLocal) tr.localPosition = pos; else tr.position = pos;
			}, 1f, duration, tr);
		}
	}

	// Plays its configured tween on its own transform (or fades its SpriteRenderer).
	public class DOTweenAnimation : ABSAnimationComponent
	{
		/// <summary>
		/// Only six types here; DOTween Pro's DOTweenAnimation also offers color, punch, shake and
		/// others.
		/// </summary>
		public enum AnimationType { Move, LocalMove, Rotate, LocalRotate, Scale, Fade }

		public AnimationType animationType;
		public Vector3 endValueV3;
		public float endValueFloat;
		public float delay;
		public bool isFrom;

		protected override Tweener CreateTweener()
		{
			Tweener t;
			switch (animationType)
			{
				case AnimationType.Move: t = transform.DOMove(endValueV3, duration); break;
				case AnimationType.LocalMove: t = transform.DOLocalMove(endValueV3, duration); break;
				case AnimationType.Rotate: t = transform.DORotate(endValueV3, duration); break;
				case AnimationType.LocalRotate: t = transform.DOLocalRotate(endValueV3, duration); break;
				case AnimationType.Scale: t = transform.DOScale(endValueV3, duration); break;
				// Fade here only targets a SpriteRenderer on the same object, unlike DOTween Pro,
				// which also fades UI graphics, CanvasGroups and other targets.
				default: t = GetComponent<SpriteRenderer>().DOFade(endValueFloat, duration); break;
			}
			t.SetDelay(delay).SetRelative(isRelative);
			if (isFrom) t.From(isRelative);
			return t;
		}
	}
}
