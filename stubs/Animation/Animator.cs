// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine, not available on .NET): parameters, the current state of the host's state table, its events and root motion.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		int nameHash;
		float normTime;
		float clipLength;
		bool looping;

		internal AnimatorStateInfo(string name, float normalizedTime, float length, bool loop)
		{
			nameHash = name == null ? 0 : Animator.StringToHash(name);
			normTime = normalizedTime;
			clipLength = length;
			looping = loop;
		}

		public int shortNameHash { get { return nameHash; } }
		public float normalizedTime { get { return normTime; } }
		public float length { get { return clipLength; } }
		public bool loop { get { return looping; } }
	}

	public class Animator : Behaviour
	{
		public AnimatorStandInController standInController;
		float playbackSpeed = 1f;

		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] bool started;
		[NonSerialized] AnimatorStandInController.State current;
		[NonSerialized] float stateTime;
		[NonSerialized] bool justEntered;
		[NonSerialized] Vector3 rootDelta;

		// FNV-1a over the characters: stable across runs.
		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name))
				return 0;
			uint h = 2166136261;
			foreach (char c in name)
			{
				h ^= c;
				h *= 16777619;
			}
			return (int)h;
		}

		public float speed
		{
			get { return playbackSpeed; }
			set { playbackSpeed = value; }
		}

		public Vector3 deltaPosition { get { return rootDelta; } }
		public Quaternion rootRotation { get { return transform.rotation; } }

		/// <summary>
		/// These values are only stored, because this stub's transitions test only triggers and the
		/// clip's end. In Unity, conditions can also test floats, ints and bools, and a name the
		/// controller lacks logs a warning.
		/// </summary>
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetTrigger(string name) { triggers.Add(name); }

		/// <summary>
		/// layerIndex is ignored in this stub, whereas Unity returns the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureStarted();
			if (current == null)
				return new AnimatorStateInfo(null, 0f, 0f, false);
			return new AnimatorStateInfo(current.name, current.length > 0f ? stateTime / current.length : 1f, current.length, current.loop);
		}

		void EnsureStarted()
		{
			if (started)
				return;
			started = true;
			if (standInController != null)
				Enter(standInController.FindState(standInController.entryState));
		}

		void Enter(AnimatorStandInController.State state)
		{
			current = state;
			stateTime = 0f;
			justEntered = true;
		}

		// Each frame after Update: one transition (Any State first), the clip advances and fires its events, then OnAnimatorMove.
		protected internal override void EngineUpdate()
		{
			EnsureStarted();
			rootDelta = Vector3.zero;
			if (Time.deltaTime <= 0f)
				return;
			float dt = Time.deltaTime * playbackSpeed;
			if (!(dt > 0f) || float.IsInfinity(dt))
				dt = 0f;
			if (current != null)
			{
				TakeTransition();
				float from = justEntered ? -1f : stateTime;
				justEntered = false;
				AnimatorStandInController.State playing = current;
				stateTime += dt;
				// Root motion here is the forward vector times the state's speed, not motion taken
				// from the clip as in Unity.
				rootDelta = transform.forward * (playing.rootMotionSpeed * dt);
				FireEvents(playing, from, stateTime);
			}
			gameObject.SendMessage("OnAnimatorMove", null, SendMessageOptions.DontRequireReceiver);
		}

		void TakeTransition()
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (AnimatorStandInController.Transition t in standInController.transitions)
				{
					bool any = t.from == AnimatorStandInController.Any;
					if (pass == 0 ? !any : t.from != current.name)
						continue;
					if (any && t.to == current.name && t.condition != AnimatorStandInController.Condition.Trigger)
						continue;
					AnimatorStandInController.State next = standInController.FindState(t.to);
					if (next == null || !Holds(t))
						continue;
					if (t.condition == AnimatorStandInController.Condition.Trigger)
						triggers.Remove(t.parameter);
					// The state switches at once, whereas Unity can blend over a transition's
					// duration.
					Enter(next);
					return;
				}
			}
		}

		bool Holds(AnimatorStandInController.Transition t)
		{
			switch (t.condition)
			{
				case AnimatorStandInController.Condition.Trigger: return triggers.Contains(t.parameter);
				default: return stateTime >= current.length;
			}
		}

		// Events whose clip time falls in (from, to], on every loop of a looping clip, in time order.
		void FireEvents(AnimatorStandInController.State state, float from, float to)
		{
			if (state.events.Count == 0)
				return;
			List<KeyValuePair<float, AnimatorStandInController.Event>> due = new List<KeyValuePair<float, AnimatorStandInController.Event>>();
			float len = state.length;
			foreach (AnimatorStandInController.Event e in state.events)
			{
				if (!state.loop || len <= 0f)
				{
					if (e.time > from && e.time <= to)
						due.Add(new KeyValuePair<float, AnimatorStandInController.Event>(e.time, e));
					continue;
				}
				for (float k = (float)Math.Floor(Math.Max(from, 0f) / len); k * len + e.time <= to; k++)
				{
					if (k * len + e.time > from)
						due.Add(new KeyValuePair<float, AnimatorStandInController.Event>(k * len + e.time, e));
				}
			}
			due.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<float, AnimatorStandInController.Event> d in due)
			{
				if (!isActiveAndEnabled)
					return;
				gameObject.SendMessage(d.Value.functionName, d.Value.parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
