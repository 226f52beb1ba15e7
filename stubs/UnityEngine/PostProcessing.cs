// Stand-in for UnityEngine.Rendering volumes and URP (UnityEngine.Rendering.Universal) effects and 2D lights, written for this project's scripts.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public class Volume : MonoBehaviour
	{
		/// <summary>
		/// A new Volume starts with an empty profile holding no components in this stub, whereas
		/// Unity's Volume.profile gives an instance copy of the shared profile with its components.
		/// </summary>
		public VolumeProfile profile { get; set; } = ScriptableObject.CreateInstance<VolumeProfile>();
	}

	public class VolumeProfile : ScriptableObject
	{
		public List<VolumeComponent> components = new List<VolumeComponent>();
		public bool TryGet<T>(out T component) where T : VolumeComponent
		{
			foreach (var c in components) if (c is T t) { component = t; return true; }
			component = null;
			return false;
		}
	}

	public class VolumeComponent : ScriptableObject { public bool active = true; }

	public class VolumeParameter<T>
	{
		protected T m_Value;
		public VolumeParameter(T value) { m_Value = value; }
		public virtual T value { get => m_Value; set => m_Value = value; }
	}

	public class FloatParameter : VolumeParameter<float> { public FloatParameter(float value) : base(value) { } }
	public class ClampedFloatParameter : VolumeParameter<float>
	{
		readonly float min, max;
		public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; }
		public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
	}
	public class MinFloatParameter : VolumeParameter<float>
	{
		readonly float min;
		public MinFloatParameter(float value, float min) : base(value) { this.min = min; }
		public override float value { get => m_Value; set => m_Value = Mathf.Max(value, min); }
	}
	public class ColorParameter : VolumeParameter<Color> { public ColorParameter(Color value) : base(value) { } }
	public class Vector4Parameter : VolumeParameter<Vector4> { public Vector4Parameter(Vector4 value) : base(value) { } }
}

namespace UnityEngine.Rendering.Universal
{
	public class Bloom : VolumeComponent
	{
		public MinFloatParameter intensity = new MinFloatParameter(0, 0);
		public MinFloatParameter threshold = new MinFloatParameter(0.9f, 0);
	}

	public class Vignette : VolumeComponent
	{
		public ColorParameter color = new ColorParameter(Color.black);
		public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1);
		public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1);
	}

	/// <summary>
	/// This stub has no parameters, whereas URP's LensDistortion has intensity and other settings.
	/// </summary>
	public class LensDistortion : VolumeComponent { }

	public class WhiteBalance : VolumeComponent
	{
		public ClampedFloatParameter temperature = new ClampedFloatParameter(0, -100, 100);
		public ClampedFloatParameter tint = new ClampedFloatParameter(0, -100, 100);
	}

	public class ColorAdjustments : VolumeComponent
	{
		public FloatParameter postExposure = new FloatParameter(0);
		public ClampedFloatParameter contrast = new ClampedFloatParameter(0, -100, 100);
		public ClampedFloatParameter saturation = new ClampedFloatParameter(0, -100, 100);
	}

	public class ChromaticAberration : VolumeComponent { public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1); }

	public class ShadowsMidtonesHighlights : VolumeComponent
	{
		public Vector4Parameter shadows = new Vector4Parameter(new Vector4(1, 1, 1, 0));
		public Vector4Parameter midtones = new Vector4Parameter(new Vector4(1, 1, 1, 0));
		public Vector4Parameter highlights = new Vector4Parameter(new Vector4(1, 1, 1, 0));
	}

	public class Light2D : MonoBehaviour
	{
		public enum LightType { Point }
		public LightType lightType { get; set; } = LightType.Point;
		public float intensity { get; set; } = 1;
		public float pointLightOuterRadius { get; set; } = 1;
	}
}

namespace UnityEngine.Experimental.Rendering.Universal
{
	// Only imported by the scripts (Light2D's former namespace); keeps the namespace.
	public class PixelPerfectCamera : MonoBehaviour { }
}
