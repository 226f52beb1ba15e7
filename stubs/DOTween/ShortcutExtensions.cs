// Stand-in for DOTween's shortcut extensions (DG.Tweening: Transform, RectTransform, renderers, UI, Material, Camera, TMP), written for this project's scripts.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Helpers

		static Vector3 WithX(Vector3 v, float x) { v.x = x; return v; }
		static Vector3 WithY(Vector3 v, float y) { v.y = y; return v; }
		static Vector2 WithX(Vector2 v, float x) { v.x = x; return v; }
		static Vector2 WithY(Vector2 v, float y) { v.y = y; return v; }
		static Color WithAlpha(Color c, float a) { c.a = a; return c; }

		static float WrapAngle(float d)
		{
			d %= 360f;
			if (d > 180f) d -= 360f;
			else if (d < -180f) d += 360f;
			return d;
		}

		static Tweener Linear(Tweener t) { t.ease = Ease.Linear; return t; }

		static Tweener Rotation(Transform tr, Vector3 end, float duration, RotateMode mode, bool local)
		{
			if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
			{
				Quaternion from = default;
				return DOTween.Vector3Tween(() => { from = local ? tr.localRotation : tr.rotation; return Vector3.zero; }, v =>
				{
					var r = mode == RotateMode.LocalAxisAdd ? from * Quaternion.Euler(v) : Quaternion.Euler(v) * from;
					if (local) tr.localRotation = r; else tr.rotation = r;
				}, end, duration, tr);
			}
			Func<Vector3> get = local ? () => tr.localEulerAngles : () => tr.eulerAngles;
			Action<Vector3> set = local ? v => tr.localEulerAngles = v : v => tr.eulerAngles = v;
			if (mode == RotateMode.FastBeyond360) return DOTween.Vector3Tween(get, set, end, duration, tr);
			// Fast: the shortest way on each axis, never beyond 360 degrees.
			return DOTween.Make(get, set, end, duration,
				(a, b, t) => new Vector3(a.x + WrapAngle(b.x - a.x) * t, a.y + WrapAngle(b.y - a.y) * t, a.z + WrapAngle(b.z - a.z) * t),
				(a, b) => a + b, tr);
		}

		// Random offsets (UnityEngine.Random) that start and end at zero, decaying when fadeOut.
		static Vector3[] ShakePath(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			var points = new Vector3[n + 1];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 1; i < n; i++)
			{
				float amplitude = fadeOut ? 1f - (float)i / n : 1f;
				angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
				float r = angle * MathF.PI / 180f;
				float c = MathF.Cos(r) * amplitude, s = MathF.Sin(r) * amplitude;
				points[i] = new Vector3(strength.x * c, strength.y * s, strength.z * s);
			}
			return points;
		}

		static Vector3 PathAt(Vector3[] points, float p)
		{
			p = Math.Clamp(p, 0f, 1f) * (points.Length - 1);
			int i = Math.Min((int)p, points.Length - 2);
			return points[i] + (points[i + 1] - points[i]) * (p - i);
		}

		static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
		{
			var points = ShakePath(duration, strength, vibrato, randomness, fadeOut);
			Vector3 origin = default;
			return Linear(DOTween.FloatTween(() => { origin = get(); return 0f; }, p => set(origin + PathAt(points, p)), 1f, duration, target));
		}

		#endregion

		#region Transform

		/// <summary>
		/// The snapping argument of these shortcuts is ignored in this stub, while DOTween rounds
		/// the tweened values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.Vector3Tween(() => target.position, v => target.position = v, endValue, duration, target);

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			DOTween.FloatTween(() => target.position.y, v => target.position = WithY(target.position, v), endValue, duration, target);

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.Vector3Tween(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			DOTween.FloatTween(() => target.localPosition.x, v => target.localPosition = WithX(target.localPosition, v), endValue, duration, target);

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			DOTween.FloatTween(() => target.localPosition.y, v => target.localPosition = WithY(target.localPosition, v), endValue, duration, target);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.Vector3Tween(() => target.localScale, v => target.localScale = v, endValue, duration, target);

		public static Tweener DOScale(this Transform target, float endValue, float duration) =>
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.localScale.x, v => target.localScale = WithX(target.localScale, v), endValue, duration, target);

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.localScale.y, v => target.localScale = WithY(target.localScale, v), endValue, duration, target);

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotation(target, endValue, duration, mode, false);

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotation(target, endValue, duration, mode, true);

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
			target.DOShakePosition(duration, new Vector3(strength, strength, 0f), vibrato, randomness, snapping, fadeOut);

		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
			Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness, fadeOut);

		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
			target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
			Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato, randomness, fadeOut);

		// Adds a decaying back-and-forth rotation on top of whatever else rotates the target.
		public static Tweener DOBlendablePunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 applied = Vector3.zero;
			return Linear(DOTween.FloatTween(() => { applied = Vector3.zero; return 0f; }, p =>
			{
				float s = MathF.Sin(MathF.PI * Math.Max(vibrato, 1) * p) * (1f - p);
				if (s < 0f) s *= elasticity;
				var offset = punch * s;
				target.eulerAngles = target.eulerAngles + (offset - applied);
				applied = offset;
			}, 1f, duration, target));
		}

		#endregion

		#region RectTransform

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.Vector2Tween(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, target);

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
			DOTween.FloatTween(() => target.anchoredPosition.x, v => target.anchoredPosition = WithX(target.anchoredPosition, v), endValue, duration, target);

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
			DOTween.FloatTween(() => target.anchoredPosition.y, v => target.anchoredPosition = WithY(target.anchoredPosition, v), endValue, duration, target);

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.Vector2Tween(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, target);

		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
			Shake(target, () => target.anchoredPosition, v => target.anchoredPosition = v, duration, new Vector3(strength, strength, 0f), vibrato, randomness, fadeOut);

		#endregion

		#region Renderers, UI, materials, camera, text

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
			DOTween.ColorTween(() => target.color, c => target.color = c, endValue, duration, target);

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, target);

		public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
			DOTween.ColorTween(() => target.color, c => target.color = c, endValue, duration, target);

		public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, target);

		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.fillAmount, v => target.fillAmount = v, Math.Clamp(endValue, 0f, 1f), duration, target);

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.alpha, v => target.alpha = v, endValue, duration, target);

		public static Tweener DOFade(this Material target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, target);

		public static Tweener DOColor(this Material target, Color endValue, string property, float duration) =>
			DOTween.ColorTween(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, target);

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration) =>
			DOTween.FloatTween(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, target);

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
			DOTween.FloatTween(() => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, target);

		// Types the text: characters of the end text replace the start text one by one.
		public static Tweener DOText(this TMP_Text target, string endValue, float duration) =>
			DOTween.Make(() => target.text ?? "", v => target.text = v, endValue ?? "", duration, (a, b, t) =>
			{
				int n = Math.Clamp((int)(b.Length * t), 0, b.Length);
				return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
			}, null, target);

		#endregion

		#region Kill

		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

		public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

		#endregion
	}
}
