// Stand-in for the Unity engine: Instantiate as a deep copy of a hierarchy, and the host's filling of serialized references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Public or [SerializeField] instance fields, not [NonSerialized], of the script classes (not the engine's own bases).
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		// The field types Unity serializes: primitives, enums, strings, engine objects, [Serializable] classes and
		// structs, and arrays and Lists of those.
		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}

		static bool Plain(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (!t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false));
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			if (original is Component comp)
			{
				CopyTree(comp.gameObject, position, rotation, map);
				return map[comp];
			}
			if (original is GameObject go) return CopyTree(go, position, rotation, map);
			Object clone;
			if (original is ScriptableObject so)
			{
				ScriptableObject c = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				CopyFields(so, c, map);
				clone = ScriptableObject.Enable(c);
			}
			else if (original is Material m) clone = new Material(m);
			else
			{
				// Any other object gets a shallow copy whose reference-type fields still point at
				// the original's values, while Unity's Instantiate gives the clone its own copy of
				// the object's data.
				clone = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				clone.NewId();
			}
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CopyTree(GameObject original, Vector3? position, Quaternion? rotation, Dictionary<Object, Object> map)
		{
			GameObject root;
			PlayerHost.suspendSync++;
			try
			{
				root = CopyObjects(original, map);
				root.name = original.name + "(Clone)";
				if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			}
			finally { PlayerHost.suspendSync--; }
			PlayerHost.SyncTree(root);
			return root;
		}

		static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = GameObject.CreateBare(original.name, original.activeSelf);
			copy.layer = original.layer;
			copy.tag = original.tag;
			map[original] = copy;
			if (original.transform is RectTransform rect) ((RectTransform)PlayerHost.Add(copy, typeof(RectTransform), false)).sizeDelta = rect.sizeDelta;
			copy.transform.CopyPlacement(original.transform);
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
			{
				if (child.gameObject.destroyed) continue;
				GameObject cc = CopyObjects(child.gameObject, map);
				cc.transform.parentT = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		// Script fields as Unity serializes them; the engine's own components keep all their state.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				if (Serialized(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
				if (t.Assembly == typeof(Object).Assembly)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		// Engine objects inside the copied hierarchy become their copies; arrays, lists and [Serializable] classes are copied.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// Past depth 7 the original value itself is returned, so the clone shares it with the
			// original; Unity copies serialized data down to its depth limit of 10 levels instead.
			if (value == null || depth > 7) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (!Plain(t) || t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return value;
			object clone = t.IsValueType ? value : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in AllSerializedFields(t))
				if (Serialized(f.FieldType)) f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
			return clone;
		}

		static IEnumerable<FieldInfo> AllSerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsLiteral && (t.Assembly == typeof(Object).Assembly
						|| (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))))
						yield return f;
		}

		// Host side: fill null serialized GameObject/Component references with new child objects, as a scene or prefab would.
		internal static Component AddFilled(GameObject go, Type type, int depth)
		{
			PlayerHost.suspendSync++;
			Component c;
			try { c = PlayerHost.Add(go, type, false); }
			finally { PlayerHost.suspendSync--; }
			if (c == null) return null;
			if (depth < 3) Fill(c, depth);
			foreach (Component each in go.components.ToArray())
				if (each is MonoBehaviour mb) PlayerHost.Sync(mb);
			return c;
		}

		static void Fill(Component c, int depth)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object value = f.GetValue(c);
				if (value != null) continue;
				// A loaded scene or prefab never holds a null serialized array, list or [Serializable] object.
				if (ft.IsArray && Serialized(ft)) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serialized(ft)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && Plain(ft)) f.SetValue(c, Activator.CreateInstance(ft, true));
				// A field hidden from the inspector is never set in a scene or prefab: it stays empty.
				else if (IsFillable(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters && !f.IsDefined(typeof(HideInInspector), false))
				{
					// Unity leaves an unassigned reference null, but here a new child object named
					// after the field fills it, and that child's components have their own fields
					// filled the same way for up to three nested levels.
					GameObject child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform) || ft == typeof(Component)) f.SetValue(c, child.transform);
					else f.SetValue(c, AddFilled(child, ft, depth + 1));
				}
			}
		}

		static bool IsFillable(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }
	}

	public static partial class PlayerHost
	{
		static Component AddFilled(GameObject go, Type type, int depth) { return Cloner.AddFilled(go, type, depth); }
	}
}
