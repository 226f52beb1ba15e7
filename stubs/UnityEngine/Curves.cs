// Stand-in for UnityEngine.AnimationCurve, Keyframe and Gradient (Unity engine core), written for this project's scripts.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		[JsonProperty("keys")] List<Keyframe> keyframes = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => keyframes.ToArray();
			set { keyframes = new List<Keyframe>(value ?? Array.Empty<Keyframe>()); keyframes.Sort((a, b) => a.time.CompareTo(b.time)); }
		}


		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

		public int AddKey(Keyframe key)
		{
			if (keyframes.Exists(k => k.time == key.time)) return -1;
			int i = keyframes.FindIndex(k => k.time > key.time);
			if (i < 0) i = keyframes.Count;
			keyframes.Insert(i, key);
			return i;
		}

		/// <summary>
		/// Clamps outside the first and last keys and uses the unweighted Hermite form, each
		/// tangent scaled by the span; Unity also has wrap modes and weighted tangents, which this
		/// stub does not model.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = keyframes.Count;
			if (n == 0) return 0f;
			if (time <= keyframes[0].time) return keyframes[0].value;
			if (time >= keyframes[n - 1].time) return keyframes[n - 1].value;
			int i = 1;
			while (keyframes[i].time < time) i++;
			Keyframe a = keyframes[i - 1], b = keyframes[i];
			float dt = b.time - a.time;
			if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}

	/// <summary>
	/// Unity also has PerceptualBlend, which this stub lacks.
	/// </summary>
	public enum GradientMode { Blend = 0, Fixed = 1 }

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public GradientMode mode;


		public Color Evaluate(float time)
		{
			Color c = Sample(colorKeys, time, k => k.time, k => k.color, Color.white, Color.LerpUnclamped);
			c.a = Sample(alphaKeys, time, k => k.time, k => k.alpha, 1f, Mathf.LerpUnclamped);
			return c;
		}

		T Sample<K, T>(K[] keys, float t, Func<K, float> timeOf, Func<K, T> valueOf, T none, Func<T, T, float, T> lerp)
		{
			if (keys == null || keys.Length == 0) return none;
			K[] sorted = (K[])keys.Clone();
			Array.Sort(sorted, (a, b) => timeOf(a).CompareTo(timeOf(b)));
			if (t <= timeOf(sorted[0])) return valueOf(sorted[0]);
			for (int i = 1; i < sorted.Length; i++)
			{
				if (t > timeOf(sorted[i])) continue;
				if (mode == GradientMode.Fixed) return valueOf(sorted[i]);
				float t0 = timeOf(sorted[i - 1]), t1 = timeOf(sorted[i]);
				return lerp(valueOf(sorted[i - 1]), valueOf(sorted[i]), t1 > t0 ? (t - t0) / (t1 - t0) : 1f);
			}
			return valueOf(sorted[sorted.Length - 1]);
		}
	}
}
