// Stand-in for an Animator Controller asset and its clips (Unity editor data, not available on .NET): the state table the host gives each Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimatorStandInController
	{
		public enum Condition { Trigger, ExitTime }

		// An animation event: at clip time `time` (seconds) the Animator sends `functionName` with `parameter` (or none) to its GameObject.
		public class Event
		{
			public float time;
			public string functionName;
			public object parameter;
		}

		// A state plays one clip of `length` seconds; rootMotionSpeed (m/s along the object's forward) is the clip's root motion.
		public class State
		{
			public string name;
			public float length = 1f;
			public bool loop;
			public float rootMotionSpeed;
			public List<Event> events = new List<Event>();

			public State AddEvent(float time, string functionName, object parameter = null)
			{
				events.Add(new Event { time = time, functionName = functionName, parameter = parameter });
				return this;
			}
		}

		// from is a state name or "Any"; ExitTime goes to `to` when the clip has played once, Trigger when its trigger is set.
		public class Transition
		{
			public string from;
			public string to;
			public Condition condition;
			public string parameter;
		}

		public const string Any = "Any";

		public string entryState;
		public List<State> states = new List<State>();
		public List<Transition> transitions = new List<Transition>();

		// The first state added is the entry state unless entryState is set.
		public State AddState(string name, float length, bool loop = false, float rootMotionSpeed = 0f)
		{
			State s = new State { name = name, length = length, loop = loop, rootMotionSpeed = rootMotionSpeed };
			states.Add(s);
			if (entryState == null)
				entryState = name;
			return s;
		}

		public AnimatorStandInController AddTransition(string from, string to, Condition condition, string parameter = null)
		{
			transitions.Add(new Transition { from = from, to = to, condition = condition, parameter = parameter });
			return this;
		}

		public AnimatorStandInController OnTrigger(string from, string to, string trigger) { return AddTransition(from, to, Condition.Trigger, trigger); }
		public AnimatorStandInController AtEnd(string from, string to) { return AddTransition(from, to, Condition.ExitTime); }

		public State FindState(string name)
		{
			foreach (State s in states)
			{
				if (s.name == name)
					return s;
			}
			return null;
		}
	}
}
