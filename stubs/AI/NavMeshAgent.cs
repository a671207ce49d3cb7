// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine, not available on .NET): moves straight toward its destination, no navmesh;
// as on a navmesh, an enabled agent stays on the floor of the host's flat scenes (y 0) and moves in x and z only.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;

		[NonSerialized] bool pathSet;
		[NonSerialized] Vector3 target;
		[NonSerialized] float remaining;
		[NonSerialized] Vector3 moveVelocity;
		[NonSerialized] Vector3 wantedVelocity;
		[NonSerialized] bool velocityGiven;

		public Vector3 destination
		{
			get { return pathSet ? target : transform.position; }
			set { SetDestination(value); }
		}

		public bool hasPath { get { return pathSet; } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return pathSet ? remaining : 0f; } }
		public Vector3 desiredVelocity { get { return wantedVelocity; } }

		// Setting it overrides the speed of the next step (root motion), as in Unity.
		public Vector3 velocity
		{
			get { return moveVelocity; }
			set
			{
				moveVelocity = value;
				velocityGiven = true;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			this.target = target;
			pathSet = true;
			remaining = Vector3.Distance(Floor(transform.position), Floor(target));
			return true;
		}

		static Vector3 Floor(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}

		static float Usable(float s)
		{
			return s > 0f && !float.IsInfinity(s) ? s : 0f;
		}

		protected internal override void EngineUpdate()
		{
			float dt = Time.deltaTime;
			bool given = velocityGiven;
			velocityGiven = false;
			Vector3 pos = Floor(transform.position);
			transform.position = pos;
			if (!pathSet || dt <= 0f)
				return;
			Vector3 to = Floor(target) - pos;
			float dist = to.magnitude;
			float wanted = Usable(speed);
			float stepSpeed = given ? Usable(moveVelocity.magnitude) : wanted;
			remaining = dist;
			if (dist <= stoppingDistance || dist < 1e-5f)
			{
				moveVelocity = Vector3.zero;
				wantedVelocity = Vector3.zero;
				return;
			}
			Vector3 dir = to / dist;
			wantedVelocity = dir * wanted;
			if (stepSpeed == 0f)
			{
				moveVelocity = Vector3.zero;
				return;
			}
			float step = Math.Min(stepSpeed * dt, dist);
			transform.position = pos + dir * step;
			remaining = dist - step;
			moveVelocity = dir * (step / dt);
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
}
