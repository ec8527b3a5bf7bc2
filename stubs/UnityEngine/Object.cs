// Stand-in for the Unity engine: scene objects, components and behaviours, run in-process by
// EngineDriver. Written from the game's calls, not from Unity's sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		private string object_name;
		internal bool destroyed;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		// A destroyed object reads as null, as in Unity.
		public static implicit operator bool(Object the_object) { return !IsNull(the_object); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
		static bool IsNull(Object the_object) { return ReferenceEquals(the_object, null) || the_object.destroyed; }

		public static void Destroy(Object the_object) {
			if(the_object)
				EngineDriver.to_destroy.Add(the_object);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return EngineDriver.Copy(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return EngineDriver.Copy(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			return EngineDriver.ActiveObjects().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
		}

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active_self = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		internal bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			EngineDriver.objects.Add(this);
		}

		public void SetActive(bool value) { active_self = value; }

		public T AddComponent<T>() where T : Component {
			var component = (T)Activator.CreateInstance(typeof(T), true);
			component.game_object = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : Component {
			if(!activeInHierarchy)
				return null;
			return GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
		}

		public static GameObject Find(string name) {
			return EngineDriver.ActiveObjects().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineDriver.ActiveObjects().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject game_object;
		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }
		public string tag { get { return game_object.tag; } }
		public override string name { get { return game_object.name; } set { game_object.name = value; } }
		public T GetComponent<T>() where T : Component { return game_object.GetComponent<T>(); }
		// Called on each component of a copy made by Instantiate.
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && game_object.activeInHierarchy && EngineDriver.objects.Contains(game_object); } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal override void OnCopied() { awoken = false; started = false; }

		public void StartCoroutine(IEnumerator routine) {
			EngineDriver.StartCoroutine(this, routine);
		}

		public void StartCoroutine(string methodName) {
			StartCoroutine((IEnumerator)EngineDriver.FindMethod(GetType(), methodName).Invoke(this, null));
		}
	}

	public class ScriptableObject : Object {
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, so AddComponent here never adds the required component as Unity
		/// does.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Transform : Component, IEnumerable {
		private Vector3 local_position;
		private Vector3 local_scale = Vector3.one;
		private Transform parent_transform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		internal Vector3 lossyScale { get { return parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale); } }

		public Transform parent {
			get { return parent_transform; }
			// Setting the parent keeps the local position, so the world position moves; Unity
			// keeps the world position.
			set {
				if(parent_transform != null)
					parent_transform.children.Remove(this);
				parent_transform = value;
				if(value != null)
					value.children.Add(this);
			}
		}

		// World position: the parent's position plus its world scale times the local position.
		public Vector3 position {
			// The parent's rotation plays no part here, unlike Unity.
			get { return parent_transform == null ? local_position : parent_transform.position + Vector3.Scale(parent_transform.lossyScale, local_position); }
			set {
				if(parent_transform == null) {
					local_position = value;
					return;
				}
				var scale = parent_transform.lossyScale;
				var offset = value - parent_transform.position;
				local_position = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
