// Stand-in for the Unity engine (not rebuilt): rigid bodies integrate velocity, forces and
// gravity each fixed step; colliders hold their shape for ray tests; nothing collides.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>Every enabled collider on a layer in the mask that the ray meets within the distance.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			return hits.ToArray();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public CollisionDetectionMode collisionDetectionMode;
		private Vector3 _force;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: _force = _force + force / mass; break;
				case ForceMode.Acceleration: _force = _force + force; break;
				case ForceMode.Impulse: velocity = velocity + force / mass; break;
				case ForceMode.VelocityChange: velocity = velocity + force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

		internal void Integrate(float dt)
		{
			if (isKinematic) { _force = Vector3.zero; return; }
			Vector3 accel = _force + (useGravity ? Physics.gravity : Vector3.zero);
			velocity = (velocity + accel * dt) * Mathf.Clamp01(1f - drag * dt);
			transform.position = transform.position + velocity * dt;
			_force = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// The box is centered on the transform's position and ignores LocalCenter and rotation,
		/// whereas Unity's collider bounds follow the shape's center and its rotated extents.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize)); } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

		/// <summary>The ray against the collider's box in its own frame.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - LocalCenter;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - LocalCenter - o;
			Vector3 half = LocalSize * 0.5f;
			// With tMin starting at 0, a ray that starts inside the box hits at its own origin
			// with distance 0, whereas Unity does not report a collider that contains the ray's
			// origin.
			float tMin = 0f, tMax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i]) return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Mathf.Max(tMin, t1); tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			Vector3 point = transform.TransformPoint(o + d * tMin + LocalCenter);
			float distance = Vector3.Distance(ray.origin, point);
			if (distance > maxDistance) return false;
			hitInfo.point = point; hitInfo.distance = distance; hitInfo._collider = this;
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal override Vector3 LocalSize { get { return size; } }
		internal override Vector3 LocalCenter { get { return center; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// Sphere and capsule rays are tested against this box, not the round shape, as Unity does.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2f); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }
		internal override Vector3 LocalCenter { get { return center; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
