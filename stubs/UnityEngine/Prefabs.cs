// Stand-in for the Unity engine: prefab assets that the host registers under a Resources path, built once and kept out of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class PlayerHost
	{
		static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		static readonly List<Func<string, Action<GameObject>>> prefabRules = new List<Func<string, Action<GameObject>>>();

		public static void RegisterPrefab(string resourcesPath, Action<GameObject> fill) { prefabBuilders[resourcesPath] = fill; }

		// A rule builds the prefab of any path that it knows (non-null) and that has no builder of its own.
		public static void RegisterPrefabRule(Func<string, Action<GameObject>> rule) { prefabRules.Add(rule); }

		// The asset for a registered path: it gets no messages and no Find sees it; Instantiate makes live copies.
		internal static Object Prefab(string path, Type type)
		{
			if (!prefabBuilders.TryGetValue(path, out Action<GameObject> fill))
				foreach (Func<string, Action<GameObject>> rule in prefabRules)
					if ((fill = rule(path)) != null) break;
			if (fill == null || !type.IsAssignableFrom(typeof(GameObject))) return null;
			if (!prefabs.TryGetValue(path, out GameObject go) || go == null)
			{
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				go.asset = true;
				fill(go);
				foreach (Transform t in go.transform.SelfAndDescendants()) objects.Remove(t.gameObject);
				prefabs[path] = go;
			}
			return go;
		}

		static void ClearPrefabs()
		{
			prefabBuilders.Clear();
			prefabRules.Clear();
			prefabs.Clear();
		}
	}
}
