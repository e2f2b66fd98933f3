// Stand-in for the engine's GameObject: components, activation, tags, lookups by type and by class name, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool _active = true;
		Transform _transform;

		/// <summary>
		/// Assigning a tag is not checked here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.Attach(this);
			components.Add(_transform);
			Engine.Register(this);
		}
		internal GameObject(string name, bool bare) { this.name = name; }

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		internal void SetTransform(Transform t) { _transform = t; }
		internal void SetActiveRaw(bool v) { _active = v; }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			var before = Engine.ActiveBehaviours(this);
			_active = value;
			Engine.ActivationChanged(this, before);
		}
		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (Transform t in _transform.children.ToList())
				foreach (var g in t.gameObject.Hierarchy()) yield return g;
		}
		internal void MarkPersistent() { foreach (var g in Hierarchy()) g.persistent = true; }

		public Component AddComponent(string className) { return AddComponent(Engine.ResolveType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// Only the requested component is added here, unlike Unity, which first adds any
		/// components named by the class's RequireComponent attributes.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == null) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			Engine.InitSerialized(c);
			c.Attach(this);
			components.Add(c);
			if (!isAsset && !Engine.Loading && activeInHierarchy)
			{
				Engine.Awaken(c);
				if (c is Behaviour b && b.enabled && !c.destroyed) Engine.Call(b, "OnEnable");
			}
			return c;
		}
		internal void RemoveComponent(Component c) { components.Remove(c); }

		public Component GetComponent(Type type) { return type == null ? null : components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return GetComponent(Engine.ResolveType(type)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			if (type == null) return new Component[0];
			return Hierarchy().Where(g => includeInactive || g.activeInHierarchy || isAsset)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			if (!Engine.SendToBehaviours(this, methodName, value))
				Engine.Emit("error", "msg", "SendMessage " + methodName + " has no receiver!", "obj", name);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				var parts = name.Trim('/').Split('/');
				foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					var t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here (and null from
		/// FindGameObjectWithTag), unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}
}
