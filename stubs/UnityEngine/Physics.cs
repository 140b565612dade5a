// Stand-in for Unity's physics (UnityEngine), plain: bodies move by their velocity each fixed
// step; colliders are axis-aligned boxes in world space; a body that starts to overlap another
// collider bounces on the axis of least overlap and both sides get OnCollisionEnter (a trigger
// gets OnTriggerEnter and no bounce); rays test against the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Step moves each awake, non-kinematic body and tests its collider against all active ones.
	/// Each Rigidbody's touching set makes the enter messages fire once per overlap.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		Vector3 v;
		bool sleeping;
		internal HashSet<Collider> touching = new HashSet<Collider>();
		public bool isKinematic;
		public float mass = 1;
		public Vector3 angularVelocity;
		public Quaternion rotation;
		public RigidbodyConstraints constraints;

		/// <summary>A new velocity wakes the body.</summary>
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		/// <summary>
		/// The velocity changes at once, where Unity applies forces in the next physics step. No
		/// gravity is ever added, though Unity bodies fall by default.
		/// </summary>
		public void AddForce(Vector3 force) { velocity = v + force * (Time.fixedDeltaTime / mass); }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		internal override void Reinstance() { touching = new HashSet<Collider>(); }

		internal void Move(float dt)
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			transform.position = transform.position + v * dt;
		}

		/// <summary>Turns the velocity back on that axis if it still heads into the other box, and steps out of it.</summary>
		internal void Bounce(int axis, float depth, bool positiveSide)
		{
			var p = transform.position;
			float[] velocityAxes = { v.x, v.y, v.z }, position = { p.x, p.y, p.z };
			if (positiveSide ? velocityAxes[axis] < 0 : velocityAxes[axis] > 0)
				velocityAxes[axis] = -velocityAxes[axis];
			position[axis] += positiveSide ? depth : -depth;
			v = new Vector3(velocityAxes[0], velocityAxes[1], velocityAxes[2]);
			transform.position = new Vector3(position[0], position[1], position[2]);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// The box is the scale around the position and ignores rotation, while a Unity BoxCollider
		/// turns with its object.
		/// </summary>
		internal virtual bool GetBox(out Vector3 min, out Vector3 max)
		{
			var p = transform.position;
			var s = transform.lossyScale;
			var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			min = p - half;
			max = p + half;
			return true;
		}

		internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	/// <summary>The unit cube around its transform.</summary>
	public class BoxCollider : Collider { }

	/// <summary>Its mesh's bounds.</summary>
	public class MeshCollider : Collider
	{
		internal override bool GetBox(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
			var filter = GetComponent<MeshFilter>();
			if (filter == null || filter.sharedMesh == null || filter.sharedMesh.vertices.Length == 0)
				return false;
			var p = transform.position;
			var s = transform.lossyScale;
			var points = filter.sharedMesh.vertices.Select(v => p + Vector3.Scale(s, v)).ToArray();
			min = new Vector3(points.Min(q => q.x), points.Min(q => q.y), points.Min(q => q.z));
			max = new Vector3(points.Max(q => q.x), points.Max(q => q.y), points.Max(q => q.z));
			return true;
		}
	}

	public struct ContactPoint
	{
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector2 textureCoord { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			var pair = new KeyValuePair<Collider, Collider>(a, b);
			var reverse = new KeyValuePair<Collider, Collider>(b, a);
			if (ignore) { ignored.Add(pair); ignored.Add(reverse); }
			else { ignored.Remove(pair); ignored.Remove(reverse); }
		}

		static Collider[] Colliders()
		{
			return EngineHost.objects.ToArray().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.Active).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (var body in EngineHost.objects.ToArray().SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
			{
				if (body.destroyed || !body.gameObject.activeInHierarchy || body.isKinematic || body.IsSleeping())
					continue;
				body.Move(dt);
				var own = body.GetComponent<Collider>();
				if (own == null || !own.Active)
					continue;
				foreach (var other in Colliders())
				{
					if (other.gameObject == body.gameObject || ignored.Contains(new KeyValuePair<Collider, Collider>(own, other)))
						continue;
					Vector3 aMin, aMax, bMin, bMax;
					own.GetBox(out aMin, out aMax);
					bool overlap = other.GetBox(out bMin, out bMax) && aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
					if (!overlap)
					{
						body.touching.Remove(other);
						continue;
					}
					if (!body.touching.Add(other))
						continue;
					if (own.isTrigger || other.isTrigger)
					{
						Send(body.gameObject, "OnTriggerEnter", other);
						Send(other.gameObject, "OnTriggerEnter", own);
						continue;
					}
					float[] depthAbove = { bMax.x - aMin.x, bMax.y - aMin.y }, depthBelow = { aMax.x - bMin.x, aMax.y - bMin.y };
					// Only x and y are tried, so an overlap is never resolved along z. The bounce
					// is fully elastic, where Unity's default material has no bounce.
					int axis = Math.Min(depthAbove[0], depthBelow[0]) < Math.Min(depthAbove[1], depthBelow[1]) ? 0 : 1;
					bool positiveSide = depthAbove[axis] < depthBelow[axis];
					body.Bounce(axis, Math.Min(depthAbove[axis], depthBelow[axis]), positiveSide);
					Send(body.gameObject, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { new ContactPoint { thisCollider = own, otherCollider = other, point = body.transform.position } } });
					Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own, contacts = new[] { new ContactPoint { thisCollider = other, otherCollider = own, point = body.transform.position } } });
				}
			}
		}

		static void Send(GameObject target, string message, object argument)
		{
			foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
				if (b.Receives)
					b.Send(message, argument);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			var hits = RaycastAll(ray.origin, ray.direction, Mathf.Infinity);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>Every box the ray meets, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				Vector3 min, max;
				if (!c.GetBox(out min, out max))
					continue;
				// A ray that starts inside a box hits it at distance 0, though Unity skips
				// colliders that contain the origin. textureCoord is never set.
				float near = 0, far = maxDistance;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						missed = o[i] < lo[i] || o[i] > hi[i];
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					missed = near > far;
				}
				if (!missed)
					hits.Add(new RaycastHit { collider = c, distance = near, point = origin + direction * near });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
