// Stand-in for UnityEngine's 2D physics module: bodies move by their velocity, queries answer from the colliders' bounds (no solver, no contacts); collision messages are sent by the host. Written for this project's scripts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float mass { get; set; } = 1;
		public bool freezeRotation { get; set; }
		public bool simulated { get; set; } = true;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void MovePosition(Vector2 position) => this.position = position;
		public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0, 0, angle);
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
		public bool IsSleeping() => velocity == Vector2.zero && angularVelocity == 0;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		protected Vector3 center => transform.position + (Vector3)offset;
		public virtual Bounds bounds => new Bounds(center, Vector3.zero);
		public virtual bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, center.z));
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds => new Bounds(center, new Vector3(size.x * transform.lossyScale.x, size.y * transform.lossyScale.y, 0));
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f; // a field, so that prefab data sets it
		float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
		public override Bounds bounds => new Bounds(center, new Vector3(worldRadius * 2, worldRadius * 2, 0));
		public override bool OverlapPoint(Vector2 point) => Vector2.Distance(point, center) <= worldRadius;
	}

	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
	}

	public class HingeJoint2D : Behaviour
	{
		public bool useLimits { get; set; }
		public JointMotor2D motor { get; set; }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Cast(new Bounds(origin, Vector3.zero), direction, distance, layerMask).FirstOrDefault();
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) => Cast(new Bounds(origin, size), direction, distance, layerMask).FirstOrDefault();
		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			int n = 0;
			foreach (RaycastHit2D hit in Cast(Circle(origin, radius), direction, distance, layerMask).Take(results.Length)) results[n++] = hit;
			return n;
		}
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Cast(Circle(point, radius), Vector2.zero, 0, layerMask).Select(h => h.collider).ToArray();
		// Touching: another enabled collider, on an active object of a layer in the mask, whose bounds overlap.
		public static bool IsTouchingLayers(Collider2D collider, int layerMask)
		{
			if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy) return false;
			Bounds a = collider.bounds;
			return Colliders(layerMask).Any(c => c != collider && Overlap(a, c.bounds));
		}
		// two enabled colliders touch when their bounds overlap
		public static bool IsTouching(Collider2D collider1, Collider2D collider2) => collider1.enabled && collider2.enabled && Overlap(collider1.bounds, collider2.bounds);

		static bool Overlap(Bounds a, Bounds b) => Sweep(a, Vector2.zero, b) >= 0;

		// Stand-in only: the colliders and bodies of the objects in the scenes (not of assets), kept by the engine as they are added and destroyed.
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

		// The enabled colliders on active objects of the mask's layers.
		static IEnumerable<Collider2D> Colliders(int layerMask) =>
			colliders.Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy);

		static Bounds Circle(Vector2 center, float radius) => new Bounds(center, new Vector3(radius * 2, radius * 2, 0));

		// What the shape's bounds meet as they move from where they are along direction for distance (0: where they are), nearest first; the point is the met bounds' nearest to the shape's centre there.
		static List<RaycastHit2D> Cast(Bounds shape, Vector2 direction, float distance, int layerMask)
		{
			Vector2 move = direction.normalized * distance;
			var hits = new List<(float at, RaycastHit2D hit)>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float at = Sweep(shape, move, b);
				if (at < 0) continue;
				Vector2 center = (Vector2)shape.center + move * at;
				hits.Add((at, new RaycastHit2D { collider = c, point = new Vector2(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y)) }));
			}
			return hits.OrderBy(h => h.at).ThenBy(h => Vector2.Distance(shape.center, h.hit.point)).Select(h => h.hit).ToList();
		}

		// The share of the move (0 to 1) after which bounds a, moving by move, first overlap bounds b, or -1 if they don't; a zero move tests an overlap.
		static float Sweep(Bounds a, Vector2 move, Bounds b)
		{
			float enter = 0, exit = 1;
			Axis(b.center.x - a.center.x, a.extents.x + b.extents.x, move.x, ref enter, ref exit);
			Axis(b.center.y - a.center.y, a.extents.y + b.extents.y, move.y, ref enter, ref exit);
			return enter <= exit ? enter : -1;
		}

		// On one axis: narrows [enter, exit] to the part of the move during which the gap between the centres is within reach.
		static void Axis(float gap, float reach, float move, ref float enter, ref float exit)
		{
			if (move == 0)
			{
				if (Mathf.Abs(gap) > reach) exit = -1;
				return;
			}
			enter = System.Math.Max(enter, System.Math.Min((gap - reach) / move, (gap + reach) / move));
			exit = System.Math.Min(exit, System.Math.Max((gap - reach) / move, (gap + reach) / move));
		}

		// Stand-in only: the physics step after FixedUpdate. Each simulated body of an active object moves by its velocity, its drag applied.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D body in bodies.ToArray())
				if (body.simulated && body.gameObject.activeInHierarchy)
				{
					body.velocity *= 1 / (1 + body.drag * dt);
					body.position += body.velocity * dt;
				}
		}
	}
}
