// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Plain physics: axis-aligned boxes, falling bodies that stop
// on contact, collision and trigger messages, fixed joints that break under weight.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public float mass = 1f, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic = false;
		public Vector3 velocity, angularVelocity;

		/// <summary>VelocityChange: added to the velocity at once.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		/// <summary>The body this collider moves with: the nearest Rigidbody up the hierarchy.</summary>
		public Rigidbody attachedRigidbody { get { return (Rigidbody)gameObject.GetComponentInParent(typeof(Rigidbody)); } }
		/// <summary>World axis-aligned bounds.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
		internal static Vector3 AbsScale(Transform t) { Vector3 s = t.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		/// <summary>Follows the position and world scale; rotation is ignored.</summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, AbsScale(transform))); } }
	}

	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
		public Vector3 anchor, connectedAnchor;
	}

	public class FixedJoint : Joint { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>What a collision message tells a receiver about the other side.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		const float Skin = 1e-3f;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		// Touching pairs from the last step, keyed by instance ids (destroyed objects all equal null).
		static Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();
		static Dictionary<(int, int), (Collider, Collider)> triggers = new Dictionary<(int, int), (Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			contacts.Clear(); triggers.Clear();
		}

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Runtime.Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
			return list;
		}

		/// <summary>Colliders whose bounds reach into the sphere, on the layers of the mask.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var list = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
			return list.ToArray();
		}

		static bool Held(Rigidbody body)
		{
			foreach (Joint j in body.GetComponents<Joint>()) if (j.connectedBody != null) return true;
			return false;
		}

		/// <summary>One physics step: joints break, bodies move and stop at contact, then the contact
		/// and trigger messages go out.</summary>
		internal static void Simulate(float dt)
		{
			List<Collider> all = Colliders();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Runtime.Scene())
				if (go.activeInHierarchy) bodies.AddRange(go.GetComponents<Rigidbody>());

			foreach (Rigidbody body in bodies)
				foreach (Joint j in body.GetComponents<Joint>())
				{
					float weight = body.mass * gravity.magnitude;
					if (weight <= j.breakForce || j.destroyed) continue;
					Runtime.Send(body.gameObject, "OnJointBreak", weight);
					Runtime.DestroyNow(j);
				}

			all.RemoveAll(c => c.destroyed || !c.enabled);
			int n = all.Count;
			var owner = new Rigidbody[n];
			var box = new Bounds[n];
			for (int i = 0; i < n; i++) { owner[i] = all[i].attachedRigidbody; box[i] = all[i].bounds; }

			foreach (Rigidbody body in bodies)
			{
				if (body.destroyed || body.isKinematic || !body.gameObject.activeInHierarchy) continue;
				if (Held(body)) { body.velocity = body.angularVelocity = Vector3.zero; continue; }
				if (body.useGravity) body.velocity += gravity * dt;
				Vector3 move = body.velocity * dt;
				if (move.sqrMagnitude == 0f) continue;
				float t = 1f;
				for (int a = 0; a < n; a++)
				{
					if (all[a].isTrigger || owner[a] != body) continue;
					for (int b = 0; b < n; b++)
						if (!all[b].isTrigger && owner[b] != body) t = Math.Min(t, Sweep(box[a], move, box[b]));
				}
				body.transform.position += move * t;
				if (t < 1f) body.velocity = body.angularVelocity = Vector3.zero;
				for (int a = 0; a < n; a++) if (owner[a] == body) box[a] = all[a].bounds;
			}

			var nowContacts = new Dictionary<(int, int), (Collider, Collider)>();
			var nowTriggers = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int k = i + 1; k < n; k++)
				{
					Rigidbody ra = owner[i], rb = owner[k];
					if (ra == null && rb == null || ra == rb || !Touching(box[i], box[k])) continue;
					Collider a = all[i], b = all[k];
					var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
					if (a.isTrigger || b.isTrigger) nowTriggers[key] = (a, b);
					else if (ra != null && !ra.isKinematic || rb != null && !rb.isKinematic) nowContacts[key] = (a, b);
				}

			foreach (var p in nowContacts) CollisionMessage(contacts.ContainsKey(p.Key) ? "OnCollisionStay" : "OnCollisionEnter", p.Value);
			foreach (var p in contacts) if (!nowContacts.ContainsKey(p.Key) && p.Value.Item1 && p.Value.Item2) CollisionMessage("OnCollisionExit", p.Value);
			foreach (var p in nowTriggers) TriggerMessage(triggers.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", p.Value);
			foreach (var p in triggers) if (!nowTriggers.ContainsKey(p.Key) && p.Value.Item1 && p.Value.Item2) TriggerMessage("OnTriggerExit", p.Value);
			contacts = nowContacts;
			triggers = nowTriggers;
		}

		/// <summary>The fraction of the move at which box a, moving, first touches box b (1 if it does
		/// not); boxes that already overlap do not stop each other.</summary>
		static float Sweep(Bounds a, Vector3 d, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (amax[i] <= bmin[i] + Skin || amin[i] >= bmax[i] - Skin) return 1f;
					continue;
				}
				float e0 = ((d[i] > 0 ? bmin[i] - amax[i] : bmax[i] - amin[i])) / d[i];
				float e1 = ((d[i] > 0 ? bmax[i] - amin[i] : bmin[i] - amax[i])) / d[i];
				enter = Math.Max(enter, e0);
				exit = Math.Min(exit, e1);
			}
			if (enter > exit || enter > 1f || exit <= 0f) return 1f;
			if (enter < -Skin / Math.Max(d.magnitude, 1e-6f)) return 1f;
			return Math.Max(0f, enter);
		}

		static bool Touching(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++) if (amin[i] > bmax[i] + Skin || amax[i] < bmin[i] - Skin) return false;
			return true;
		}

		static void CollisionMessage(string message, (Collider, Collider) p)
		{
			Deliver(message, p.Item1, MakeCollision(p.Item1, p.Item2));
			Deliver(message, p.Item2, MakeCollision(p.Item2, p.Item1));
		}
		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody os = other.attachedRigidbody;
			Vector3 point = other.bounds.ClosestPoint(self.bounds.center);
			return new Collision
			{
				collider = other, rigidbody = os,
				contacts = new[] { new ContactPoint { point = point } },
			};
		}
		static void TriggerMessage(string message, (Collider, Collider) p)
		{
			Deliver(message, p.Item1, p.Item2);
			Deliver(message, p.Item2, p.Item1);
		}
		/// <summary>To the collider's object and, if another, its body's object.</summary>
		static void Deliver(string message, Collider self, object arg)
		{
			if (self.destroyed) return;
			Rigidbody body = self.attachedRigidbody;
			GameObject bodyObject = body != null ? body.gameObject : null;
			Runtime.Send(self.gameObject, message, arg);
			if (bodyObject != null && bodyObject != self.gameObject) Runtime.Send(bodyObject, message, arg);
		}
	}
}
