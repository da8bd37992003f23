// Stand-in for NGUI's EventDelegate: a call to a method named on a target, with parameters, run by buttons, triggers and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	/// <summary>One argument of the call: obj itself, or obj's field or property named by field.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public Parameter() { }

		public Parameter(UnityEngine.Object obj, string field)
		{
			this.obj = obj;
			this.field = field;
		}

		public object value
		{
			get
			{
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				FieldInfo f = obj.GetType().GetField(this.field, flags);
				if (f != null) return f.GetValue(obj);
				PropertyInfo p = obj.GetType().GetProperty(this.field, flags);
				return p != null ? p.GetValue(obj, null) : null;
			}
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] bool mCached;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCached = false; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCached = false; mParameters = null; }
	}

	/// <summary>One slot per parameter of the named method, filled by the caller before the call runs.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (!mCached) Cache();
			return mParameters;
		}
	}

	void Cache()
	{
		mCached = true;
		mMethod = null;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name == mMethodName) { mMethod = m; break; }
			}
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			mParameters = new Parameter[0];
			return;
		}
		int count = mMethod.GetParameters().Length;
		if (mParameters == null || mParameters.Length != count)
		{
			mParameters = new Parameter[count];
			for (int i = 0; i < count; ++i) mParameters[i] = new Parameter();
		}
	}

	/// <summary>Calls the method; a GameObject argument is turned into the component the method asks for, and the other way round.</summary>
	public bool Execute()
	{
		if (!mCached) Cache();
		if (mMethod == null || mTarget == null) return false;
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; ++i)
		{
			object v = mParameters[i] != null ? mParameters[i].value : null;
			Type want = infos[i].ParameterType;
			if (v is GameObject go && typeof(Component).IsAssignableFrom(want)) v = go.GetComponent(want);
			else if (v is Component c && want == typeof(GameObject)) v = c.gameObject;
			args[i] = v;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
		return true;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mParameters = null;
		mMethod = null;
		mCached = false;
	}

	/// <summary>Runs every delegate of the list in order (the list as it was when the run began).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}
