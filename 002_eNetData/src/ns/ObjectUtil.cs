/*
 * Static helpers for finding child components and for clamping positions. The search helpers
 * collect components under an object while excluding those on the object itself, look up a direct
 * child by path, or search every descendant by name. Move clamps a local position to a range
 * derived from the object's size and the main orthographic camera's view. MoveDelta adds an offset
 * to the current position before applying that same clamp.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ns {
	public static class ObjectUtil {
		public static int GetComponentsInChildren<T>(GameObject obj, ref List<T> list) where T : Component {
			if (obj != null && list != null) {
				T[] coms = obj.GetComponentsInChildren<T>(true);
				foreach (T com in coms) {
					if (com.gameObject.Equals(obj) == false) {
						list.Add(com);
					}
				}

				// Returns the list's whole count, so entries already in the list before the call
				// are counted too.
				return list.Count;
			}

			return 0;
		}

		public static T FindChild<T>(GameObject parent, string name) where T : Component {
			if (parent != null) {
				Transform t = parent.transform.FindChild(name);
				if (t != null) {
					return t.gameObject.GetComponent<T>();
				}
			}

			return null;
		}

		public static Transform FindChildWithName(Transform parent, string name) {
			Transform t = null;
			foreach (Transform child in parent) {
				if (child.gameObject.name.Equals(name)) {
					return child;
				} else {
					for (int i = 0; i < child.childCount; i++) { //load recursively
						t = child.GetChild(i);
						if (t.gameObject.name.Equals(name)) {
							return t;
						}

						Transform re_t = FindChildWithName(t, name);
						if (re_t != null) {
							return re_t;
						}
					}
				}
			}

			return null;
		}

		public static void MoveDelta(Transform transform, float dx, float dy, Vector3 size) {
			if (transform != null) {
				Move(transform, transform.localPosition.x + dx, transform.localPosition.y + dy, size);
			}
		}

		public static void Move(Transform transform, float x, float y, Vector3 size) {
			float orthoSize = Camera.main.orthographicSize;
			float halfWidth = Camera.main.orthographicSize * ((float)Screen.width / (float)Screen.height);

			float width = halfWidth * 2f;
			float height = orthoSize * 2;
			// The limit on each axis is half the gap between the object's size and the view.
			// Example: a view 10 wide and an object 14 wide allow x to range from -2 to 2.
			float halfOverWidth = Mathf.Abs((size.x - width) / 2);
			float halfOverHeight = Mathf.Abs((size.y - height) / 2);

			float clampX = Mathf.Clamp(x, -halfOverWidth, halfOverWidth);
			float clampY = Mathf.Clamp(y, -halfOverHeight, halfOverHeight);
			transform.localPosition = new Vector3(clampX, clampY, transform.localPosition.z);
		}

		public static void SetActiveComponents(Component[] components, bool active) {
			for (int i = 0; i < components.Length; ++i) {
                if (null != components[i]) {
                    components[i].gameObject.SetActive(active);
                }
			}
		}
	}
}
