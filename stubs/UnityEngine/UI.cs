// Stand-in for the Unity engine: UnityEvent/UnityAction, the uGUI Button and the EventSystems namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent
	{
	}

	// Listeners run in the order they were added; removing takes out every copy of the delegate.
	[Serializable]
	public abstract class UnityEvent<T0, T1>
	{
		readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { calls.RemoveAll(c => c == call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in calls.ToArray()) c(arg0, arg1); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }
	}
}
