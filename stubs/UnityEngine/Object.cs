// Stand-in for the Unity engine's objects: no Unity here. GameObjects, their components and the
// transform tree, with only the members that src/ and the host (example/, tests/) call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = source.Clone();
			clone.name = source.name + "(Clone)";
			Engine.Roots.Add(clone);
			if (original is Component) { return clone.components[source.components.IndexOf((Component)original)]; }
			return clone;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}
		/// <summary>Takes the object out of the scene at once.</summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			go.destroyed = true;
			Engine.Roots.Remove(go);
			go.transform.parent = null;
		}
		/// <summary>Takes the object out of the scene after that many seconds of game time.</summary>
		public static void Destroy(Object obj, float seconds) { Engine.due.Add(new KeyValuePair<float, Object>(Engine.time + seconds, obj)); }
		public static T[] FindObjectsOfType<T>() where T : Component {
			return Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		/// <summary>Made outside the scene; the host adds the scene's roots itself.</summary>
		public GameObject(string name) { this.name = name; activeSelf = true; AddComponent<Transform>(); }
		public Transform transform { get { return (Transform)components[0]; } }
		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		/// <summary>An active object of the scene, children included.</summary>
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }
		/// <summary>Calls that method, private ones too, on each MonoBehaviour of the object.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
			}
		}
		/// <summary>Copies the object, its components' fields and its children; nothing of it is started.</summary>
		internal GameObject Clone() {
			GameObject clone = (GameObject)MemberwiseClone();
			clone.components = components.Select(c => c.CloneFor(clone)).ToList();
			foreach (Transform child in transform.children) { child.gameObject.Clone().transform.parent = clone.transform; }
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component CloneFor(GameObject owner) {
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal override Component CloneFor(GameObject owner) {
			MonoBehaviour clone = (MonoBehaviour)base.CloneFor(owner);
			clone.started = false;
			return clone;
		}
	}

	/// <summary>World position and rotation are composed from the parent's.</summary>
	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>Keeps the local position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
			}
		}
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		/// <summary>A direct child, inactive ones too.</summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(t => t.gameObject.name == name); }

		internal override Component CloneFor(GameObject owner) {
			Transform clone = (Transform)base.CloneFor(owner);
			clone.parentTransform = null;
			clone.children = new List<Transform>();
			return clone;
		}
	}
}
