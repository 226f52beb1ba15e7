// Stand-in for UnityEngine's ParticleSystem (particles module): holds its module settings and play state, written for this project's scripts.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			/// <summary>
			/// The constant is dropped in this stub and a default curve is returned, unlike Unity,
			/// where the curve keeps the constant.
			/// </summary>
			public static implicit operator MinMaxCurve(float constant) => default;
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
		}

		bool playOnAwake = true;
		MinMaxCurve rateOverTime = 10;
		Vector3 shapeScale = Vector3.one;
		float duration = 5, playedAt; // Unity's default main.duration
		bool playing;

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);
		public ShapeModule shape => new ShapeModule(this);
		public float time { get; set; }
		public bool isPlaying => playing && Time.time - playedAt < duration; // stops once its duration has run
		public bool isEmitting => isPlaying;

		// As in Unity, these act on the child systems too.
		public void Play() { foreach (var p in Tree()) { p.playing = true; p.playedAt = Time.time; } }
		public void Stop() { foreach (var p in Tree()) p.playing = false; }
		public void Pause() { foreach (var p in Tree()) p.playing = false; }
		public void Clear() { foreach (var p in Tree()) p.time = 0; }
		System.Collections.Generic.IEnumerable<ParticleSystem> Tree() => System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Prepend(GetComponentsInChildren<ParticleSystem>(true), this));
		public bool IsAlive() => isPlaying;
	}
}
