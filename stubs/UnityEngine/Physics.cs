// Stand-in for Unity's physics: plain rigid bodies integrated with gravity and drag, and axis-aligned
// box colliders that push bodies out of solid boxes, send collision and trigger messages, and take
// raycasts. No real physics engine: boxes do not turn with their objects and bodies do not bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag = 0;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		internal Vector3 force, torque;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddRelativeForce(Vector3 f) { force = force + transform.rotation * f; }
		public void AddRelativeTorque(Vector3 t) { torque = torque + transform.rotation * t; }

		internal void Step(float dt)
		{
			if (useGravity) velocity.y -= 9.81f * dt;
			velocity = (velocity + force / mass * dt) * Math.Max(0f, 1f - drag * dt);
			// Torque is divided by mass here, where Unity applies it through the body's inertia
			// tensor.
			angularVelocity = (angularVelocity + torque / mass * dt) * Math.Max(0f, 1f - angularDrag * dt);
			force = torque = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			transform.rotation = Quaternion.FromRotationVector(angularVelocity * dt) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The nearest body up the parent chain.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
			min = c - half;
			max = c + half;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		const float touching = 0.01f;

		static List<Collider> Colliders() { return Host.Components<Collider>().FindAll(c => c.enabled); }

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.Components<Rigidbody>()) body.Step(dt);

			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Pairs where both sides have a body are still tested, but only triggers among
					// them send messages. Solid body-to-body contacts are neither pushed apart nor
					// reported, and OnCollisionStay and OnCollisionExit are never sent, though
					// Unity sends both.
					if ((ra == null && rb == null) || ra == rb) continue;
					if (ra == null) { Collider t = a; a = b; b = t; ra = rb; rb = null; }
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Overlap(a, b, trigger ? 0f : touching)) continue;
					now.Add(pair);
					if (!trigger && rb == null) PushOut(a, b, ra, !contacts.Contains(pair));
					else if (trigger && !contacts.Contains(pair)) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
				}
			}
			foreach (Tuple<Collider, Collider> pair in contacts)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger))
				{
					Send(pair.Item1, "OnTriggerExit", pair.Item2);
					Send(pair.Item2, "OnTriggerExit", pair.Item1);
				}
			contacts = now;
		}

		static bool Overlap(Collider a, Collider b, float margin)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			for (int k = 0; k < 3; k++)
				if (amax[k] + margin <= bmin[k] || bmax[k] + margin <= amin[k]) return false;
			return true;
		}

		// Pushes the body out of the solid box along the shallowest axis and stops it along that axis.
		static void PushOut(Collider a, Collider b, Rigidbody body, bool entering)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			int axis = 0;
			float depth = float.MaxValue, sign = 1;
			for (int k = 0; k < 3; k++)
			{
				float up = bmax[k] - amin[k], down = amax[k] - bmin[k];
				if (up < depth) { depth = up; axis = k; sign = 1; }
				if (down < depth) { depth = down; axis = k; sign = -1; }
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = sign;
			Vector3 relative = body.velocity;
			if (depth > 0) body.transform.position = body.transform.position + normal * depth;
			if (body.velocity[axis] * sign < 0) { Vector3 v = body.velocity; v[axis] = 0; body.velocity = v; }
			if (!entering) return;

			Vector3 point = Vector3.zero;
			for (int k = 0; k < 3; k++) point[k] = (Math.Max(amin[k], bmin[k]) + Math.Min(amax[k], bmax[k])) / 2f;
			point[axis] = sign > 0 ? bmax[axis] : bmin[axis];
			Collision c = new Collision { relativeVelocity = relative, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
			Send(a, "OnCollisionEnter", c);
			if (body.gameObject != a.gameObject) Send(body, "OnCollisionEnter", c);
			Send(b, "OnCollisionEnter", c);
		}

		static void Send(Component target, string message, object value)
		{
			// Disabled behaviours get no message here, while Unity also sends collision and
			// trigger messages to disabled behaviours.
			foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
				if (m.enabled) Messages.Call(m, message, value);
		}

		// The nearest solid box along the ray that does not hold the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				// Triggers are never hit here, while Unity's raycasts hit trigger colliders by
				// default.
				if (c.isTrigger) continue;
				Vector3 min, max;
				c.Bounds(out min, out max);
				float near = 0, far = float.MaxValue;
				bool inside = true, hit = true;
				for (int k = 0; k < 3 && hit; k++)
				{
					inside &= origin[k] > min[k] && origin[k] < max[k];
					if (Math.Abs(d[k]) < 1e-7f) { hit = origin[k] >= min[k] && origin[k] <= max[k]; continue; }
					float t1 = (min[k] - origin[k]) / d[k], t2 = (max[k] - origin[k]) / d[k];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					hit = near <= far;
				}
				if (hit && !inside && near < best)
				{
					best = near;
					hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = c };
				}
			}
			return best < float.MaxValue;
		}
	}
}
