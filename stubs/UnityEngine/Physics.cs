// Plain stand-in for Unity's physics: forces change velocity, velocity moves the body, no gravity and
// no friction. Colliders are spheres of radius half the largest localScale; their overlaps send the
// trigger and collision messages, and two free solid bodies that first touch hit elastically.
// Unity does not exist on this machine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// This stub moves the body at once, unlike Unity, which applies MovePosition during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.deltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += f * (dt / mass); break;
				case ForceMode.Acceleration: velocity += f * dt; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards) { AddExplosionForce(force, pos, radius, upwards, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards, ForceMode mode)
		{
			// As in Unity: reach and falloff from the centre; upwards lowers the centre for the direction only.
			float dist = (transform.position - pos).magnitude;
			if (radius > 0 && dist > radius) return;
			float k = radius > 0 ? 1 - dist / radius : 1;
			Vector3 d = transform.position - (pos - Vector3.up * upwards);
			AddForce((d.magnitude > 0 ? d.normalized : Vector3.up) * (force * k), mode);
		}
		/// <summary>
		/// This stub divides the torque by mass alone, unlike Unity, which uses the body's inertia
		/// tensor.
		/// </summary>
		public void AddTorque(Vector3 t) { if (!isKinematic) angularVelocity += t * (Time.deltaTime / mass); }
		public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }

		internal void Step(float dt)
		{
			if (isKinematic) return;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; }
				return null;
			}
		}
		internal float radius { get { Vector3 s = transform.localScale; return 0.5f * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Reset() { touching.Clear(); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Vector3 oc = origin - c.transform.position;
				float r = c.radius, b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r;
				if (q <= 0 || b > 0) continue; // starts inside or points away
				float disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t <= best) { best = t; hit = new RaycastHit { collider = c, distance = t, point = origin + d * t }; }
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 pos, float radius)
		{
			List<Collider> res = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((c.transform.position - pos).magnitude <= radius + c.radius) res.Add(c);
			return res.ToArray();
		}

		static List<Collider> Colliders()
		{
			List<Collider> res = new List<Collider>();
			foreach (GameObject g in Host.objects.ToArray())
				foreach (Component c in g.components) if (c is Collider col && col.live) res.Add(col);
			return res;
		}

		// One physics step: move the bodies, then send the overlap messages.
		internal static void Step(float dt)
		{
			foreach (GameObject g in Host.objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) if (c is Rigidbody r && !r.destroyed) r.Step(dt);
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Solid pairs where both bodies are kinematic, or one is kinematic and the
					// other has no body, still get OnCollision messages in this stub, unlike
					// Unity, which sends collision messages only when one body is non-kinematic.
					if ((!ra && !rb) || (ra && ra == rb)) continue;
					if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius) now.Add((a, b));
				}
			foreach ((Collider a, Collider b) in now)
			{
				bool first = !touching.Contains((a, b));
				Send(a, b, first ? "Enter" : "Stay");
				if (first && !a.isTrigger && !b.isTrigger) Hit(a.attachedRigidbody, b.attachedRigidbody);
			}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && a.live && b.live) Send(a, b, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		// The one collision response: the velocities along the line of centres change as in an elastic
		// hit of the two masses (equal masses exchange them). Kinematic or missing bodies take no part.
		static void Hit(Rigidbody a, Rigidbody b)
		{
			if (!a || !b || a.isKinematic || b.isKinematic) return;
			Vector3 n = (b.transform.position - a.transform.position).normalized;
			float ua = Vector3.Dot(a.velocity, n), ub = Vector3.Dot(b.velocity, n), m = a.mass + b.mass;
			a.velocity += n * (2 * b.mass * (ub - ua) / m);
			b.velocity += n * (2 * a.mass * (ua - ub) / m);
		}

		// OnTrigger<phase> when either collider is a trigger, else OnCollision<phase>, to both objects.
		static void Send(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Deliver(a, b, msg, trigger);
			Deliver(b, a, msg, trigger);
		}

		static void Deliver(Collider self, Collider other, string msg, bool trigger)
		{
			if (!self.live || !other.live) return;
			object arg = other;
			if (!trigger)
			{
				Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
				Vector3 vs = rs ? rs.velocity : Vector3.zero, vo = ro ? ro.velocity : Vector3.zero;
				Vector3 d = (other.transform.position - self.transform.position).normalized;
				// This stub gives a single contact point, on self's sphere facing the other
				// centre, unlike Unity, which reports the contacts of the real collider shapes.
				arg = new Collision { collider = other, relativeVelocity = vo - vs, contacts = new[] { new ContactPoint { point = self.transform.position + d * self.radius } } };
			}
			self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
