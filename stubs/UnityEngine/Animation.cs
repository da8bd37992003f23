// Stand-in for the Unity engine: Animation keeps the clip it plays; Animator runs the states of its controller (read from a JSON file) frame by frame and sends their clip events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public bool isLooping { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public string playing { get; private set; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { playing = animation; return true; }
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	// A controller file: its parameters and its states, the first being the default one. A state is entered
	// while its parameter is set; a state whose parameter is not set goes back to the default state, at once
	// when its clip loops, else when the clip ends.
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public string name;
			public string parameter;
			public AnimationClip clip = new AnimationClip();
		}

		[JsonProperty("parameters")] internal AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
		[JsonProperty("states")] internal State[] states = new State[0];

		public AnimationClip[] animationClips { get { return states.Select(s => s.clip).ToArray(); } }

		internal static RuntimeAnimatorController Read(string json)
		{
			RuntimeAnimatorController controller = JsonConvert.DeserializeObject<RuntimeAnimatorController>(json);
			foreach (State state in controller.states) state.clip.name = state.name;
			return controller;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float time, clipLength;

		public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base Layer." + stateName); }
		public float normalizedTime { get { return stateName == null ? 0f : time / clipLength; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, AnimatorControllerParameter> parameterTable = new Dictionary<string, AnimatorControllerParameter>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		RuntimeAnimatorController controller;
		string state;
		float time;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				if (value == null) return;
				foreach (AnimatorControllerParameter p in value.parameters) parameterTable[p.name] = p;
				Rebind();
			}
		}
		public float speed { get; set; } = 1f;
		public AnimatorControllerParameter[] parameters { get { return parameterTable.Values.ToArray(); } }

		void Set(string name, AnimatorControllerParameterType type, object value)
		{
			if (!parameterTable.ContainsKey(name)) parameterTable[name] = new AnimatorControllerParameter { name = name, type = type };
			values[name] = value;
		}

		public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value); }
		public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName.StartsWith("Base Layer.") ? stateName.Substring("Base Layer.".Length) : stateName;
			time = normalizedTime * Length(Find(state));
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state, time = time, clipLength = Length(Find(state)) }; }
		public bool IsInTransition(int layerIndex) { return false; }

		// Back to the default state with the parameters cleared.
		public void Rebind()
		{
			values.Clear();
			state = controller != null && controller.states.Length > 0 ? controller.states[0].name : null;
			time = 0f;
		}

		RuntimeAnimatorController.State Find(string name) { return controller == null ? null : controller.states.FirstOrDefault(s => s.name == name); }
		static float Length(RuntimeAnimatorController.State s) { return s != null && s.clip.length > 0f ? s.clip.length : 1f; }

		// One frame of the state machine: a state change, then the clip moves on and sends the events it passes.
		internal void Advance(float deltaTime)
		{
			RuntimeAnimatorController.State current = Find(state);
			if (controller != null && controller.states.Length > 0 && (current == null || current.parameter == null || !GetBool(current.parameter)))
			{
				RuntimeAnimatorController.State next = controller.states.FirstOrDefault(s => s != current && s.parameter != null && GetBool(s.parameter));
				if (next == null && current != controller.states[0] && (current == null || current.clip.isLooping || time >= Length(current)))
					next = controller.states[0];
				if (next != null) { state = next.name; time = 0f; current = next; }
			}
			float from = time;
			time += deltaTime * speed;
			if (current == null) return;
			float length = Length(current);
			for (float start = current.clip.isLooping ? Mathf.Floor(from / length) * length : 0f; start < time; start += length)
			{
				foreach (AnimationEvent e in current.clip.events)
					if (start + e.time >= from && start + e.time < time && state == current.name) Send(e);
				if (!current.clip.isLooping) break;
			}
		}

		// To every behaviour on the object that has the function: the event itself, or the argument its parameter takes.
		void Send(AnimationEvent e)
		{
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = PlayerHost.FindMethod(mb.GetType(), e.functionName, true);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				Type t = ps.Length == 1 ? ps[0].ParameterType : null;
				object arg = t == typeof(string) ? e.stringParameter : t == typeof(int) ? e.intParameter : t == typeof(float) ? (object)e.floatParameter : t == null ? null : e;
				PlayerHost.Send(mb, e.functionName, arg);
			}
		}
	}
}
