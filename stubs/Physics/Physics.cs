// Stand-in for UnityEngine.Physics and RaycastHit (Unity engine, not available on .NET): rays and trigger contacts against the enabled colliders' world boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Vector3 hitPoint;
		Vector3 hitNormal;
		float hitDistance;
		Collider hitCollider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			hitPoint = point;
			hitNormal = normal;
			hitDistance = distance;
			hitCollider = collider;
		}

		public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
		public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
		public float distance { get { return hitDistance; } set { hitDistance = value; } }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Rigidbody rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// Nearest hit of every enabled collider of an active object whose layer is in the mask; a collider the ray starts inside is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 origin = ray.origin;
			Vector3 dir = ray.direction.normalized;
			if (dir.sqrMagnitude == 0f)
				return false;
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				float t;
				Vector3 normal;
				if (!EnterBox(origin, dir, b.min, b.max, out t, out normal) || t > best || (found && t == best))
					continue;
				found = true;
				best = t;
				hitInfo = new RaycastHit(origin + dir * t, normal, t, c);
			}
			return found;
		}

		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		// The engine calls this once a frame before Update: OnTriggerEnter(other) goes to both sides (and their rigidbodies' objects) of each pair
		// that starts to overlap (world boxes), where one collider is a trigger and one has a Rigidbody.
		internal static void UpdateTriggers()
		{
			List<Collider> all = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled)
				{
					all.Add(c);
					boxes.Add(c.bounds);
				}
			}
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<Collider> entered = new List<Collider>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i];
					Collider b = all[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					Rigidbody ra = a.attachedRigidbody;
					Rigidbody rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !boxes[i].Intersects(boxes[j]))
						continue;
					(int, int) key = (a.GetInstanceID(), b.GetInstanceID());
					now.Add(key);
					if (!touching.Contains(key))
					{
						entered.Add(a);
						entered.Add(b);
					}
				}
			}
			touching = now;
			for (int k = 0; k < entered.Count; k += 2)
			{
				SendTrigger(entered[k], entered[k + 1]);
				SendTrigger(entered[k + 1], entered[k]);
			}
		}

		static void SendTrigger(Collider self, Collider other)
		{
			if (self == null || other == null)
				return;
			self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}

		static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		// Slab test: the distance where the ray enters the box and the normal of the face it enters through.
		static bool EnterBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
		{
			tEnter = float.NegativeInfinity;
			normal = Vector3.zero;
			float tExit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i);
				float di = Axis(d, i);
				float lo = Axis(min, i);
				float hi = Axis(max, i);
				if (Math.Abs(di) < 1e-12f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float t1 = (lo - oi) / di;
				float t2 = (hi - oi) / di;
				if (Math.Min(t1, t2) > tEnter)
				{
					tEnter = Math.Min(t1, t2);
					axis = i;
				}
				tExit = Math.Min(tExit, Math.Max(t1, t2));
			}
			if (axis < 0 || tEnter > tExit || tEnter < 0f)
				return false;
			float s = Axis(d, axis) > 0f ? -1f : 1f;
			normal = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f);
			return true;
		}
	}
}
