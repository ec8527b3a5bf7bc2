using System;
using UnityEngine;

namespace Host {
	// Helpers that put objects into a scene the way a Unity scene file or prefab would hold them.
	static class Build {
		public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = null) {
			var go = new GameObject(name);
			if(parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			if(tag != null)
				go.tag = tag;
			return go;
		}

		public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component {
			var component = go.AddComponent<T>();
			setup?.Invoke(component);
			return component;
		}

		public static BoxCollider2D Box(this GameObject go, float size, bool trigger) {
			return go.Add<BoxCollider2D>(box => { box.size = new Vector2(size, size); box.isTrigger = trigger; });
		}

		public static T Asset<T>(string name) where T : UnityEngine.Object, new() {
			return new T { name = name };
		}
	}
}
