// Stand-in for UnityEngine.Rigidbody, RigidbodyInterpolation and ForceMode (Unity engine, not available on .NET). Forces change the velocity; a falling body (gravity on, not kinematic) moves by it until it rests on the ground (y 0). No collisions.

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyInterpolation interpolation;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		// Once a frame before Update: each falling body gains gravity and moves by its velocity; on the ground it stops.
		internal static void Fall()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
			{
				if (r.isKinematic || !r.useGravity || dt <= 0f)
					continue;
				Vector3 p = r.transform.position;
				if (p.y <= 0f)
				{
					r.velocity = Vector3.zero;
					continue;
				}
				r.velocity += new Vector3(0f, -9.81f * dt, 0f);
				p += r.velocity * dt;
				if (p.y <= 0f)
					p.y = 0f;
				r.transform.position = p;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity += Change(force, mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic)
				angularVelocity += Change(torque, mode);
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.deltaTime / mass);
				case ForceMode.Acceleration: return f * Time.deltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
	}
}
