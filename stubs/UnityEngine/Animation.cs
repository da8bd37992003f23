// Stand-in for the Unity engine: Animation and Animator keep the clips, states and parameters they are given; nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationEvent
	{
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public string playing { get; private set; }
		public bool isPlaying { get { return playing != null; } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float entered, speedValue;

		public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base Layer." + stateName); }

		// One second per state: the time since Play, scaled by the animator's speed.
		public float normalizedTime { get { return stateName == null ? 0f : (Time.time - entered) * speedValue; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, AnimatorControllerParameter> parameterTable = new Dictionary<string, AnimatorControllerParameter>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		string state;
		float entered;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorControllerParameter[] parameters { get { return parameterTable.Values.ToArray(); } }

		void Set(string name, AnimatorControllerParameterType type, object value)
		{
			if (!parameterTable.ContainsKey(name)) parameterTable[name] = new AnimatorControllerParameter { name = name, type = type };
			values[name] = value;
		}

		public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value); }
		public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }
		public float GetFloat(string name) { return values.TryGetValue(name, out object v) && v is float f ? f : 0f; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName.StartsWith("Base Layer.") ? stateName.Substring("Base Layer.".Length) : stateName;
			entered = Time.time - normalizedTime;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state, entered = entered, speedValue = speed }; }
		public bool IsInTransition(int layerIndex) { return false; }

		// Back to the default state with the parameters cleared.
		public void Rebind() { state = null; values.Clear(); }
	}
}
