// Stand-in for UnityEngine's 2D physics module: rigidbodies and colliders hold their values, queries answer "no hit" but for touching (bounds overlap); collision messages are sent by the host. Written for this project's scripts.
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
		public float radius { get; set; } = 0.5f;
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
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) => default;
		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) => 0;
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => new Collider2D[0];
		// Touching: another enabled collider, on an active object of a layer in the mask, whose bounds overlap.
		public static bool IsTouchingLayers(Collider2D collider, int layerMask)
		{
			if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy) return false;
			Bounds a = collider.bounds;
			foreach (GameObject go in Engine.objects)
				if ((layerMask & (1 << go.layer)) != 0 && go.activeInHierarchy)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c != collider && c.enabled && Overlap(a, c.bounds))
							return true;
			return false;
		}
		// two enabled colliders touch when their bounds overlap
		public static bool IsTouching(Collider2D collider1, Collider2D collider2) => collider1.enabled && collider2.enabled && Overlap(collider1.bounds, collider2.bounds);

		static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
	}
}
