// Stand-in for UnityEngine.Rigidbody, RigidbodyInterpolation and ForceMode (Unity engine, not available on .NET). No simulation: forces only change the recorded velocities.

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
